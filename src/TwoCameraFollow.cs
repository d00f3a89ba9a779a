/*
 * Drives the camera in two modes. When start is set, it centres this camera on the midpoint of the
 * two players and grows the main camera's orthographic size so both fit with a 5-unit margin; keys
 * 1, 2 and 3 switch between following player 1, player 2 or both. Otherwise it sizes the main
 * camera to show a fixed area. startstart makes the tagged bodies be looked up once when following
 * begins.
 */
using UnityEngine;

public class TwoCameraFollow : MonoBehaviour {
	public Transform player1;
	public Transform player2;
	
	public float minSizeY = 7.5f;
	
	public bool start;
	public bool startstart;

	private Camera MC;

	private Vector2 topRightCorner = new Vector2(1f, 1f);

	void Start()
	{
		MC = GameObject.Find("Main Camera").GetComponent<Camera>();
	}

	void SetCameraPos()
	{
		Vector3 middle = (player1.position + player2.position) * 0.5f;
		// Only x and y follow the midpoint; the camera's own z is kept.
		GetComponent<Camera>().transform.position = new Vector3(middle.x, middle.y, GetComponent<Camera>().transform.position.z);
	}
	
	void SetCameraSize()
	{
		// This is the half-width that minSizeY gives at the screen's aspect; for example, 7.5 at
		// 1920x1080 gives about 13.33.
		float minSizeX = (minSizeY * Screen.width) / Screen.height;
		float xx = Mathf.Abs(player1.position.x - player2.position.x) * 0.5f + 5;
		float y = Mathf.Abs(player1.position.y - player2.position.y) * 0.5f + 5;
		float x = Mathf.Max (xx, minSizeX);

		// The half-width need is converted back to a half-height, and the largest of that, the
		// vertical need and minSizeY wins. For example, players 20 apart horizontally at 1920x1080
		// need x = 15, giving size 15 * 1080 / 1920 ≈ 8.44.
		Camera.main.orthographicSize = Mathf.Max(y, (x*Screen.height) / Screen.width, minSizeY);
	}
	
	void Update()
	{
		if (start)
		{
			if (startstart)
			{
				player1 = GameObject.FindGameObjectWithTag("P1 Body").transform;
				player2 = GameObject.FindGameObjectWithTag("P2 Body").transform;
				startstart = false;
			}
			SetCameraPos();
			SetCameraSize();
			// Pointing both transforms at one body centres the camera on it alone, with a larger
			// minimum size of 10.
			if (Input.GetKeyDown("1"))
			{
				player1 = GameObject.FindGameObjectWithTag("P1 Body").transform;
				player2 = GameObject.FindGameObjectWithTag("P1 Body").transform;
				minSizeY = 10f;
			}
			else if (Input.GetKeyDown("2"))
			{
				player1 = GameObject.FindGameObjectWithTag("P2 Body").transform;
				player2 = GameObject.FindGameObjectWithTag("P2 Body").transform;
				minSizeY = 10f;
			}
			else if (Input.GetKeyDown("3"))
			{
				player1 = GameObject.FindGameObjectWithTag("P1 Body").transform;
				player2 = GameObject.FindGameObjectWithTag("P2 Body").transform;
				minSizeY = 7.5f;
			}
		}
		else
		{
			Vector2 camPos = Camera.main.ViewportToWorldPoint(topRightCorner);
			// Resetting the size to 7 and re-measuring makes the checks below start from the base
			// size.
			if (camPos.x > 12.0f && camPos.y > 7f)
			{
				MC.orthographicSize = 7.0f;
				camPos = MC.ViewportToWorldPoint(topRightCorner);
			}
			if (camPos.x < 12.0f)
			{
				// This makes the view exactly 24 units wide (2 * size * aspect); for example,
				// aspect 1.5 gives size 8.
				MC.orthographicSize = 1.0f * (1f / MC.aspect * 12f);
			}
			else if (camPos.y < 7.0f)
			{
				MC.orthographicSize = 7.0f;
			}
		}
	}
}
