using UnityEngine;

public class GUI_VersionNotices : MonoBehaviour 
{
	private Transform copyrightTransform;
	private Transform versionTransform;
	
	void Awake()
	{
		copyrightTransform = transform.FindChild("copyright").GetComponent<Transform>();
		versionTransform = transform.FindChild("version").GetComponent<Transform>();
	}


    public void Update()
	{
        // Recomputing this every frame keeps both labels in the corners after the window is
        // resized.
        copyrightTransform.localPosition = new Vector3(Screen.width * -0.5f, Screen.height * -0.5f, 0.0f);
        versionTransform.localPosition = new Vector3(Screen.width * 0.5f, Screen.height * -0.5f, 0.0f);
	}
}
