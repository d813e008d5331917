// Stand-in for the Unity engine: the namespaces that src files import and that hold nothing they use.
namespace UnityEngine { class _N {} }
namespace UnityEngine.Networking { class _N {} }
namespace UnityEngine.SceneManagement { class _N {} }
namespace UnityEngine.EventSystems { class _N {} }
namespace UnityEngine.Events { class _N {} }
