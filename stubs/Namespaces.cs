// Stand-in for engine and compiler namespaces that the scripts name only in a using directive. An
// empty namespace exists only inside the compilation that declares it, so src/Game.csproj compiles
// this file.
namespace UnityEngine.Events { }
namespace UnityEngine.Networking { }
namespace UnityEngine.SocialPlatforms { }
namespace UnityScript.Lang { }
namespace Boo.Lang.Runtime { }
