/*
 * Drifts the object along its local down axis with a physics velocity while the Backgrounds object
 * reports scrolling, halts it when scrolling stops, and deactivates it once world y falls below
 * -4.
 */
using UnityEngine;

public class BGObj : MonoBehaviour
{
	public bool isMoving;
	private float speed = 0.36f;
	private float currentSpeed;
	private Vector2 _direction;
	private Backgrounds bg;
	
	private void Start ()
	{
		bg = (Backgrounds)GameObject.Find ("BackGrounds").GetComponent ("Backgrounds");
		currentSpeed = speed;
		this.Move (-this.transform.up.normalized);
	}
	
	private void Update ()
	{
		if (this.transform.position.y < -4.0f) {
			this.gameObject.SetActive (false);
		} else if (!this.bg.isMoving) {
			if (this.isMoving) {
				// Move also sets isMoving to true, so the flag is cleared after it to record the
				// stop.
				this.currentSpeed = 0.0f;
				this.Move (this._direction);
				this.isMoving = false;
			}
		} else if (!this.isMoving) {
			this.currentSpeed = this.speed;
			this.isMoving = true;
			this.Move (this._direction);
		}
	}

	public void Move (Vector2 direction)
	{
		this.rigidbody2D.velocity = direction * this.currentSpeed;
		this.isMoving = true;
		this._direction = direction;
	}
}
