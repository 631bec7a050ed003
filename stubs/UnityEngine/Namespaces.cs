// Stand-in for namespaces src/ imports but uses nothing from: UnityEngine.SceneManagement and
// UnityEngine.UI.Extensions (Unity packages), DG.Tweening (DOTween) and SimpleJSON. A namespace only
// reaches another assembly through a public type in it, so each holds one empty class of that library.
namespace UnityEngine.SceneManagement { public static class SceneManager { } }
namespace UnityEngine.UI.Extensions { public class UILineRenderer { } }
namespace DG.Tweening { public static class DOTween { } }
namespace SimpleJSON { public class JSONNode { } }
