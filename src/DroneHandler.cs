/*
 * Moves a drone on a random zigzag inside a box. FixedUpdate adds a per-step speed to its position
 * and bounces it off the box edges, while Update picks new random speeds after a random duration
 * and sets the audio pitch from the speed.
 */
using UnityEngine;

public class DroneHandler : MonoBehaviour
{
	public float horizontalSpeed;

	public float verticalSpeed;

	public float minspeedX = 0.1f;

	public float maxspeedX = 0.5f;

	public float minspeedY = 0.2f;

	public float maxspeedY = 0.5f;

	private Vector3 tempPosition;

	public float minSpawnX = -7f;

	public float maxSpawnX = 6.5f;

	public float minSpawnY = 1f;

	public float maxSpawnY = 9f;

	private float timer;

	public float minDuration = 1f;

	public float maxDuration = 2f;

	private float maxtimer;

	private int horizontalDirection = 1;

	private int verticalDirection = 1;

	private AudioSource myAudio;

	private void Start()
	{
		tempPosition = base.transform.position;
		myAudio = GetComponent<AudioSource>();
		ChangeMovement();
	}

	/// <summary>
	/// Without flags both directions reverse, otherwise only the flagged axis; the new random speed
	/// then takes that direction's sign.
	/// </summary>
	private void ChangeMovement(bool forceChangeX = false, bool forceChangeY = false)
	{
		timer = 0f;
		verticalSpeed = Random.Range(minspeedY, maxspeedY);
		horizontalSpeed = Random.Range(minspeedX, maxspeedX);
		maxtimer = Random.Range(minDuration, maxDuration);
		if (!forceChangeX && !forceChangeY)
		{
			timer = 0f;
			horizontalDirection *= -1;
			verticalDirection *= -1;
		}
		if (forceChangeX)
		{
			timer = 0f;
			horizontalDirection *= -1;
		}
		if (forceChangeY)
		{
			timer = 0f;
			verticalDirection *= -1;
		}
		verticalSpeed *= verticalDirection;
		horizontalSpeed *= horizontalDirection;
	}

	private void Update()
	{
		timer += Time.deltaTime;
		if (timer > maxtimer)
		{
			ChangeMovement();
		}
		// E.g. speeds 0.3 and -0.1 give pitch 1.15.
		myAudio.pitch = 1f + (verticalSpeed + horizontalSpeed) * 0.75f;
	}

	private void FixedUpdate()
	{
		// Speeds are added per physics step, not scaled by time.
		tempPosition.x += horizontalSpeed;
		tempPosition.y += verticalSpeed;
		base.transform.position = tempPosition;
		// The test also checks direction, so a drone already heading back inside is not flipped
		// again.
		if ((horizontalSpeed < 0f && base.transform.position.x < minSpawnX) || (horizontalSpeed > 0f && base.transform.position.x > maxSpawnX))
		{
			ChangeMovement(true);
		}
		if ((verticalSpeed < 0f && base.transform.position.y < minSpawnY) || (verticalSpeed > 0f && base.transform.position.y > maxSpawnY))
		{
			ChangeMovement(false, true);
		}
	}
}
