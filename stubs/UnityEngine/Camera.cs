// Stand-in for the Unity engine: Camera, a perspective projection from its transform onto the screen.
namespace UnityEngine {
	public class Camera : Behaviour {
		public float depth;
		public float fieldOfView = 60f;

		// The enabled camera on the active object tagged MainCamera.
		public static Camera main {
			get {
				// Only the first object tagged MainCamera is checked, whereas Unity looks through
				// every enabled camera with that tag.
				GameObject tagged = GameObject.FindGameObjectWithTag("MainCamera");
				if (tagged == null)
					return null;
				Camera found = tagged.GetComponent<Camera>();
				return found != null && found.enabled ? found : null;
			}
		}

		public Ray ScreenPointToRay(Vector3 _position) {
			float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float x = (_position.x / Screen.width * 2f - 1f) * tan * Screen.width / Screen.height;
			float y = (_position.y / Screen.height * 2f - 1f) * tan;
			return new Ray(transform.position, transform.forward + transform.right * x + transform.up * y);
		}

		public Vector3 WorldToScreenPoint(Vector3 _position) {
			float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			Vector3 offset = _position - transform.position;
			float z = Vector3.Dot(offset, transform.forward);
			float x = Vector3.Dot(offset, transform.right) / (z * tan * Screen.width / Screen.height);
			float y = Vector3.Dot(offset, transform.up) / (z * tan);
			return new Vector3((x + 1f) * 0.5f * Screen.width, (y + 1f) * 0.5f * Screen.height, z);
		}
	}
}
