// Stands in for the Sfs2X.Util and Sfs2X.Logging namespaces: src imports them but uses nothing from them. A namespace
// only reaches another assembly through a public type in it, so each holds one empty type of that library.
namespace Sfs2X.Util { public class ConfigData { } }
namespace Sfs2X.Logging { public enum LogLevel { } }
