// Stand-ins for namespaces that the game's scripts name only in `using` lines. A namespace with no
// type is not seen from another assembly, so each holds one internal placeholder.
namespace NodeCanvas.Framework { internal static class Placeholder { } }
namespace UnityEngine.Events { internal static class Placeholder { } }
namespace UnityEngine.Purchasing.Security { internal static class Placeholder { } }
