/*
 * Places and animates one path-following object in a Unity scene. Start puts it at
 * mPath[mPathIndex], using the point's x and y plus the offsets for position, type times 10 for
 * depth and the point's z as rotation, and it can attach a child prefab. Move steps through mPath
 * at fixed MoveDelta intervals. BeCaptured destroys the object after DeadDuration, and FishType
 * reads a type number from a JSON array.
 */
using UnityEngine;
using System.Collections;

public class Fish : MonoBehaviour
{

	private static readonly float MoveDelta = 0.08f;
	private static readonly float DeadDuration = 1f;

	private Vector3[] mPath;
	private int mPathIndex;
	private float mDelayTime;
	public string id { set; get; }
	public int type { set; get; }
	private int offsetX { set; get; }
	private int offsetY { set; get; }
	private int pathType { set; get; }

	private int pathID { set; get; }

	private double pathDelay { set; get; }

	private int serverTime { set; get; }

	public bool item { set; get; }


	private float mAngle;
	private float mCurrentTime;
	private Vector3 mMoveDir;
	private float mMoveAngle;
	private bool isDead = false;


	void Start()
	{
		// mPath must be filled before Start runs, because it is read here without a check.
		Vector3 path = mPath[mPathIndex];
		transform.localPosition = new Vector3(path.x + offsetX, path.y + offsetY, type * 10);

		transform.rotation = Quaternion.Euler(new Vector3(0, 0, path.z));

		if (item)
		{
			GameObject fish = Instantiate(Resources.Load("Fish/Fish22")) as GameObject;
			fish.transform.parent = this.transform;
			fish.transform.localScale = Vector3.one;
			fish.transform.localPosition = new Vector3(0, 0, 1);
		}
	}
	void Update()
	{
	}
	private void Move()
	{
		mCurrentTime += Time.deltaTime;
		// Each step lasts MoveDelta (0.08 s). Subtracting MoveDelta instead of resetting to zero
		// keeps the leftover time for the next step.
		if (mCurrentTime >= MoveDelta) {
			mCurrentTime -= MoveDelta;
			mPathIndex++;

			// A Vector3.zero point ends the path just as running past the array does.
			Vector3 nextPath = (mPathIndex >= mPath.Length ? Vector3.zero : mPath[mPathIndex]);

     		if (nextPath != Vector3.zero) {
				Vector3 path = mPath[mPathIndex - 1];
				
				mMoveDir = new Vector3(nextPath.x - path.x, nextPath.y - path.y, 0);

				mMoveAngle = nextPath.z - path.z;

				// A jump past 180 degrees, such as 350 to 10 (-340), snaps straight to the new
				// angle instead of turning the long way.
				if (mMoveAngle > 180 || mMoveAngle < -180) {
					mMoveAngle = 0;
					mAngle = nextPath.z;
					transform.rotation = Quaternion.Euler(new Vector3(0, 0, mAngle));
				} else {
					mAngle = path.z;
				}
				
			} else {
				Destroy(gameObject);
				return;
			}
		}
		
		// Dividing by MoveDelta covers the whole segment in 0.08 s. For example, a segment of
		// (8,4) moves at (100,50) units per second.
		transform.localPosition += mMoveDir / MoveDelta * Time.deltaTime;

		if (mMoveAngle != 0) {
			mAngle += mMoveAngle / MoveDelta * Time.deltaTime;
			transform.rotation = Quaternion.Euler(new Vector3(0, 0, mAngle));
		}
	}

	public void BeCaptured()
	{
		isDead = true;
		StartCoroutine(DoCaptured());
	}

	IEnumerator DoCaptured()
	{
		yield return new WaitForSeconds(DeadDuration);
		Destroy(gameObject);
	}

	public static int FishType(JSONObject info)
	{
		int fType = (int)info[1].n;
		if (fType == 22)
		{
			// For type 22 the real type is read from element 8.
			fType = (int)info[8].n;
		}
		return fType;
	}

}
