// Stands in for the SmartFox 2X client's Room and User entities (Sfs2X.Entities): only their names and the room id.
namespace Sfs2X.Entities
{
    public class Room
    {
        internal Room(int id, string name) { Id = id; Name = name; }

        public int Id { get; }
        public string Name { get; }
    }

    public class User
    {
        internal User(string name) { Name = name; }

        public string Name { get; }
    }
}
