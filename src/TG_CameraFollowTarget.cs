/*
 * On the main camera. Keeps the leader at the same place across the screen in x; y stays, so a
 * hero who falls leaves the screen. While the tutorial zooms in (TG_StaticVars.zoomIn) it closes
 * in on the leader in unscaled time. The foreground layer's parent keeps its y and z and goes along
 * in x.
 */
using UnityEngine;

public class TG_CameraFollowTarget : MonoBehaviour
{
	public static TG_CameraFollowTarget instance;

	[HideInInspector]
	public float posForegroundY;
	[HideInInspector]
	public float posForegroundZ;

	public float zoomSize = 0.6f;	//	share of the view left when zoomed in
	public float zoomSpeed = 2f;

	Camera cam;
	float offsetX;
	float foregroundOffsetX;
	float baseY;
	float baseSize;
	float zoom;

	void Awake ()
	{
		if (instance != null)
			Destroy (instance);

		instance = this;
		cam = GetComponent<Camera> ();
	}

	void Start ()
	{
		baseSize = cam.orthographicSize;
		baseY = transform.position.y;
		offsetX = transform.position.x - TG_StaticVars.instance.player.transform.position.x;
		foregroundOffsetX = TG_StaticVars.instance.ForegroundParent.transform.position.x - transform.position.x;
	}

	void LateUpdate ()
	{
		TG_CharacterController target = TG_PlayerManager.instance.mainCharControl;
		if (target == null || target.dead)
			return;

		zoom = Mathf.MoveTowards (zoom, TG_StaticVars.instance.zoomIn ? 1f : 0f, zoomSpeed * Time.unscaledDeltaTime);
		Vector3 t = target.transform.position;
		Vector3 pos = transform.position;
		pos.x = t.x + offsetX * (1f - zoom);
		pos.y = Mathf.Lerp (baseY, t.y, zoom);
		transform.position = pos;
		cam.orthographicSize = baseSize * Mathf.Lerp (1f, zoomSize, zoom);

		TG_StaticVars.instance.ForegroundParent.transform.position = new Vector3 (pos.x + foregroundOffsetX, posForegroundY, posForegroundZ);
	}
}
