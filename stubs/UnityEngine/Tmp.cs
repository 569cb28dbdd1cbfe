namespace UnityEngine { public class Placeholder {} } namespace UnityEngine.UI { class P{} } namespace UnityEngine.SceneManagement { class P{} } namespace UnityEngine.EventSystems { class P{} }
