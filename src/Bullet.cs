/*
 * Moves a bullet in a straight line and bounces it inside the local rectangle from 0 to
 * BYServer._VERSION_WIDTH by 0 to BYServer._VERSION_HEIGTH. LoadInfo fills the shot data from a
 * JSON array and has to run before Start, which turns the angle into a rotation and a unit
 * direction. Update then advances the bullet, applies an optional downward correction, reflects it
 * at the walls and re-applies the rotation after a bounce. BulletCollision freezes the bullet and
 * hides it.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

	/// <summary>
	/// Per-frame step of the downward correction. With reviseY at 30 from LoadInfo, the bullet
	/// drops 0.5 a frame for 60 frames, which undoes the 30 added to offsetY.
	/// </summary>
	private static readonly float BulletReviseYSpeed = 0.5f; //Y轴矫正速度

	private static readonly float BulletSpeed = 1f;

	private static readonly float MaxAliveDuration = 20;	//子弹的寿命

	public string id { get; set; }

	public int level { get; set; }

	public int offsetX { get; set; }

	public int offsetY { get; set; }

	public float angle { get; set; }

	public bool energyBullet { get; set; }

	bool isCollisionEnter = false;

	public float degree { get; set; }

	private Vector3 normalizeVector;

	float reviseY;
	// Use this for initialization
	void Start () {
		// angle is in radians. 57.29578 converts it to degrees and 90 is added, so angle 0 gives
		// degree 90.
		degree = angle * 57.29578f + 90;

		transform.localPosition = new Vector3 (offsetX, offsetY, 0);
		transform.rotation = Quaternion.Euler (new Vector3 (0, 180, degree));

		// Converts back to radians to get the unit direction; degree 90 gives (0, 1).
		normalizeVector = new Vector3 (-Mathf.Cos(degree * 0.017453292f ), Mathf.Sin(degree * 0.017453292f), 0);
	}
	
	// Update is called once per frame
	void Update () {
		// Once BulletCollision has run, the bullet neither moves nor bounces.
		if (isCollisionEnter) {
			return;
		}
		// Moves in world space at BulletSpeed units per second, while the wall tests below use
		// localPosition.
		transform.position += normalizeVector * BulletSpeed * Time.deltaTime;

		bool bReset = false;
		// Only whole 0.5 steps are applied; any remainder smaller than 0.5 stays in reviseY.
		if (reviseY >= BulletReviseYSpeed) {
			reviseY -= BulletReviseYSpeed;
			transform.localPosition -= new Vector3 (0, BulletReviseYSpeed, 0);
		}

		// Mirrors the overshoot back inside: with height H, y = H + 4 becomes H - 4. Negating
		// degree and the Y component reflects the path off a horizontal wall.
		if (transform.localPosition.y > BYServer._VERSION_HEIGTH) {
			transform.localPosition = new Vector3 (transform.localPosition.x, 2 * BYServer._VERSION_HEIGTH - transform.localPosition.y , 0);
			degree = -degree;

			normalizeVector.y = -normalizeVector.y;
			bReset = true;
		} else if (transform.localPosition.y < 0) {
			transform.localPosition = new Vector3 (transform.localPosition.x, -transform.localPosition.y, 0);
			degree = -degree;

			normalizeVector.y = -normalizeVector.y;
			bReset = true;
		}

		// At a vertical wall x is mirrored and degree becomes 180 - degree, so 60 becomes 120 and
		// the X direction flips.
		if (transform.localPosition.x > BYServer._VERSION_WIDTH) {
			transform.localPosition = new Vector3 (2 * BYServer._VERSION_WIDTH - transform.localPosition.x, transform.localPosition.y , 0);
			degree = 180 - degree;
			normalizeVector.x = -normalizeVector.x;
			bReset = true;
		} else if (transform.localPosition.x < 0) {
			transform.localPosition = new Vector3 (-transform.localPosition.x, transform.localPosition.y , 0);
			degree = 180 - degree;
			normalizeVector.x = -normalizeVector.x;
			bReset = true;
		}

		// The rotation is rebuilt only after a bounce, so the sprite faces its new heading.
		if (bReset) {
			transform.rotation = Quaternion.Euler (new Vector3 (0, 180, degree));
		}
	}

	public void LoadInfo (JSONObject info, bool energy, int playerIndex ) {
		// Index 1 is not read. Index 0 is the id, 2 the level, 3 and 4 the spawn offset, and 5 the
		// angle in radians.
		id = info [0].ToString ();
		level = (int)info [2].n;
		offsetX = (int)info [3].n;
		offsetY = (int)info [4].n;
		angle = (float)info [5].n;
		energyBullet = energy;
		// For player index 2 or below, the spawn is raised by 30, and Update removes that
		// gradually through reviseY.
		if (playerIndex <= 2) {
			reviseY = 30; //喷点修正
			offsetY += 30;
		}
	}

	/// <summary>
	/// Zero scale hides the bullet while its object stays active.
	/// </summary>
	void BulletCollision() {
		isCollisionEnter = true;
		transform.localScale = Vector3.zero;
	}
}
