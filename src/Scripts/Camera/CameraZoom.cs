/*
 * Drives the main camera's field of view. Pinch or zoom hotkeys change it freely within [near,
 * far] until SetCameraNear is called; after that it eases toward near or far at zoomSpeed degrees
 * per second. When end zooming is requested, FixedUpdate instead shrinks it toward
 * endZoomingNearFov with a slowly decaying speed. Everything pauses while the game is paused or
 * isZoomingAllowed is false.
 */
using UnityEngine;

public class CameraZoom : MonoBehaviour
{
    private float fov;
    /// <summary>
    /// lastDist -1 means no pinch distance is recorded yet, so the first two-finger frame only
    /// stores it.
    /// </summary>
    private float dx, dy, lastDist = -1;
    private Vector2 lastMouse = new Vector2 (-1, -1);
    private bool isZooming;
	public bool isZoomingAllowed=true;
	private bool targetFar=true;
	private float near=30;
	private float far=48.5f;

    private bool isEndZooming;
	private float zoomEndSpeedFactor= 0.975f;
	private float zoomSpeed=20.0f;
	private float minZoomSpeed= 1.4f;
	private float endZoomingNearFov=10;

    void Start ()
    {
        this.isZooming = false;
        this.fov = far;
        this.dx = this.dy = 0;
    }
	
	void Update ()
	{
		if(!PauseGame.IsPaused() && !isEndZooming && isZoomingAllowed){
			if(!isZooming){
				if (Pointer.Count () == 2) {
					this.dx = Pointer.Position (1).x - Pointer.Position (0).x;
					this.dy = Pointer.Position (1).y - Pointer.Position (0).y;
					if (this.lastDist >= 0) {
						float dist = Mathf.Sqrt (this.dx * this.dx + this.dy * this.dy);
						// The change is scaled by screen width: spreading 96 px on a 960 px screen
						// lowers fov by 0.1*70 = 7 degrees.
						float dsqd = (dist - this.lastDist) / Screen.width;
						this.fov -= dsqd * 70;
						this.lastDist = dist;
					} else {
						this.lastDist = Mathf.Sqrt (this.dx * this.dx + this.dy * this.dy);
					}
				}else if(Input.GetAxis(GameSettings.zoomInHotkey)!=0){
					fov=fov-(Time.deltaTime*10);
				}else if(Input.GetAxis(GameSettings.zoomOutHotkey)!=0){
					fov=fov+(Time.deltaTime*10);
				}else {
					this.dx = this.dy = 0;
					this.lastDist = -1;
				}
			}else{
				// Nothing in this class sets isZooming back to false, so once set, manual zoom
				// stays off.
				if(targetFar && fov<far){
					fov+=Time.deltaTime*zoomSpeed;
				}
				if(!targetFar && fov>near){
					fov-=Time.deltaTime*zoomSpeed;
				}
			}
			Pointer.Count();//removes all null pointers
			this.lastMouse.x = this.lastMouse.y = -1;
			if (this.fov < near)
			fov = near;
			if (this.fov > far)
				this.fov = far;
			Camera.mainCamera.fieldOfView=this.fov;
		}
	}
	
	void FixedUpdate()
	{
		// Update skips while isEndZooming, so here fov can go below near, down to
		// endZoomingNearFov.
		if(!PauseGame.IsPaused() && isEndZooming && isZoomingAllowed){
			if(fov>endZoomingNearFov){
				if(zoomSpeed>minZoomSpeed){
					// Speed shrinks 2.5% per fixed step until it is at or below minZoomSpeed,
					// slowing the zoom as it closes in.
					zoomSpeed*=zoomEndSpeedFactor;
				}
				fov-=Time.fixedDeltaTime*zoomSpeed;
			}
			if(fov<endZoomingNearFov){
				fov=endZoomingNearFov;
			}
			if (this.fov > far)
				this.fov = far;
			Camera.mainCamera.fieldOfView=this.fov;
		}
	}

    public void SetCameraFar ()
    {
        this.targetFar = true;
    }
	
    public void SetCameraNear (bool isEndZooming)
    {
        this.isZooming = true;
        this.targetFar = false;
        this.isEndZooming = isEndZooming;
		if(this.isEndZooming){
			// Scales speed by (fov/far)^2: from fov 30, 20*(30/48.5)^2 ≈ 7.65 degrees per second,
			// with minZoomSpeed as a floor.
			zoomSpeed*=(fov/far)*(fov/far);
			if(zoomSpeed<minZoomSpeed){
				zoomSpeed=minZoomSpeed;
			}
		}
    }
	
    public bool isCameraFar ()
    {
        return this.targetFar;
    }
}
