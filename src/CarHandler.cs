using System;
using UnityEngine;

public class CarHandler : MonoBehaviour { 
	/// <summary>
	/// The maximum amount which the handle can rotate until it stops.
	/// </summary>
	private const float MaxHandleAngle = 120f;
	private const float HandleReturnSpeed = 360f;

    public Texture2D handleImage;
    
	public GameObject car;

	/// <summary>
	/// The percentage of the steering wheel's right and left rotation.
	/// </summary>
	/// <value>The steer value.</value>
	public float steerValue { get { return handleAngle / MaxHandleAngle; } }
	public float forwardValue { get; private set; }
	public float reverseValue { get; private set; }

	/// <summary>
	/// The handle's angle of rotation between -MaxHandleAngle and MaxHandleAngle.
	/// 0 is the middle angle, - is left (counter clockwise), + is right (clockwise)
	/// </summary>
	private float handleAngle;
	private Vector2 handleCenter;
	private Rect handleRect;

	/// <summary>
	/// True if the user grabbed the handle this touch.
	/// </summary>
	private bool grabbedHandle;

	/// <summary>
	/// The last center-relative 2d cartesian point that the user touched in the previous touch. 
	/// Used to interpolate the angle of the handle to match the mouse drag.
	/// </summary>
	private Vector2 handleDragLastPt;


    
	/// <summary>
	/// Initialize everything
	/// </summary>
	void Start () {
               
	}
    
	/// <summary>
	/// Called every frame.
	/// </summary>
	void Update () {   
		
		bool mouse_down = false;

		foreach (Touch touch in Input.touches) {
			Vector2 pos = touch.position;
			// Touch and mouse positions count y up from the bottom, but GUI Rects count y down
			// from the top, so flip y before hit-testing handleRect.
			pos.y = Screen.height - pos.y;

			if (handleRect.Contains (pos)) {		
				mouse_down = true;
			}
		}
		
		
        if (!grabbedHandle) {
            Vector2 mousePos = Input.mousePosition;
            mousePos.y = Screen.height - mousePos.y;

            if (mouse_down && handleRect.Contains(mousePos)) {                
                grabbedHandle = true;
                handleDragLastPt = mousePos - handleCenter;
            }
        }
        else {
            if (mouse_down) {
                Vector2 mousePos = Input.mousePosition;
                mousePos.y = Screen.height - mousePos.y;

                Vector2 dragPt = mousePos - handleCenter;
                // Points within 10% of the wheel width from its center are ignored, since their
                // angle swings wildly. The value is squared to compare with sqrMagnitude, e.g. a
                // 200 px wheel gives 20 px, so 400.
                float minDragDistance = handleRect.width * 0.1f;
                minDragDistance *= minDragDistance;
				
                if (dragPt.sqrMagnitude > minDragDistance) {
                    // The first point past the threshold only becomes the reference; rotation
                    // starts on the next one.
                    if (handleDragLastPt.sqrMagnitude > minDragDistance) {
						// GUI y points down, so a clockwise drag raises the angle, matching + =
						// right. Wrap example: going from 170° to -170° gives -340°, which
						// corrects to +20°.
						float diff = Mathf.Atan2(dragPt.y, dragPt.x) - Mathf.Atan2(handleDragLastPt.y, handleDragLastPt.x);
						
						// The angle may wrap around the -PI-PI edge. Account for that.
						if (diff < -Mathf.PI) {
							diff += (2 * Mathf.PI);
						}
						else if (diff > Mathf.PI) {
							diff -= (2 * Mathf.PI);	
						}
						
                        handleAngle += diff * Mathf.Rad2Deg;
                        handleAngle = Mathf.Clamp(handleAngle, -MaxHandleAngle, MaxHandleAngle);
                    }

                    handleDragLastPt = dragPt;
                }
            }
            else {
                grabbedHandle = false;
            }
        }
		
		

		if (!grabbedHandle) {
			// We didn't touch the handle this frame, so nudge it back to its origin.
			float moveAmount = HandleReturnSpeed * Time.deltaTime;
			
			// Spring back by up to 360°/s, so a full 120° lock recenters in 1/3 s. Within one step
			// of zero it snaps to 0 rather than overshooting.
			if (handleAngle < -moveAmount) {
				handleAngle += moveAmount;
			}
			else if (handleAngle < moveAmount) {
				handleAngle = 0;	
			}
			else {
				handleAngle -= moveAmount;
			}
		}
		
		// Ranges from -1 (full left) to 1 (full right).
		GameShareData.steerValue = handleAngle / MaxHandleAngle;
		
	}

	void OnGUI() {
        if( Time.timeScale == 0 ) return;

        if (!GameShareData.tilt_handle) {
            drawHandle();
        }
	}
    


	private void drawHandle() {
        // handleRect is only set here, so Update hit-tests against the last drawn rect. Before the
        // first draw it is empty and nothing can be grabbed.
        int size =  Math.Max(Screen.width,Screen.height) /4;             
		handleRect = new Rect(0, Screen.height - size, size, size);
		handleCenter = handleRect.center;		
		// Save and restore GUI.matrix so the rotation doesn't apply to later GUI calls. The
		// texture is drawn centered on the origin so it spins about its middle.
		Matrix4x4 matrix = GUI.matrix;
		GUI.matrix = Matrix4x4.TRS(new Vector3(handleCenter.x, handleCenter.y), Quaternion.AngleAxis(handleAngle, new Vector3(0, 0, 1)), Vector3.one);
		GUI.DrawTexture(new Rect(size * -0.5f, size * -0.5f, size, size), handleImage);
		GUI.matrix = matrix;
	}

}
