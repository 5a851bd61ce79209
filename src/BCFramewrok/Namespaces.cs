// Namespaces of the framework that the game names only in using lines.
namespace BCFramewrok.JsonData { }
namespace BCFramewrok.Asset { }
namespace BCFramewrok.Res { }
