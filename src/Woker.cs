/*
 * Moves an object back and forth across fixed local x positions with iTween, choosing a random
 * direction for each leg. Awake and OnEnable start a leg at once from a jittered edge; when a leg
 * ends, iTween calls CompleteWorker, which picks a new direction and starts a wider leg after a
 * random delay. OnDisable stops the tween.
 */
using UnityEngine;
using System.Collections;
using PrefData;

public class Woker : MonoBehaviour {

	public enum DIR_STATE
	{
		LEFT = 0,
		RIGHT,
	}

	public Vector3 LEFT_POS = new Vector3( -440, -74, 0 );
	public Vector3 RIGHT_POS = new Vector3( 440, -74, 0 );

	public readonly float LEFT_ROT = 0f;
	public readonly float RIGHT_ROT = 180f;

	public Transform myTF;

	public DIR_STATE m_DirState = DIR_STATE.LEFT;

	void Awake()
	{
		// Falls back to the object's own Transform when none was assigned.
		if ( null == myTF )
		{
			myTF = this.GetComponent<Transform>();
		}

		if( Random.Range( 0, 100 ) < 50 )
		{
			m_DirState = DIR_STATE.LEFT;
		}
		else
		{
			m_DirState = DIR_STATE.RIGHT;
		}

		UpdateWorker( true );
	}

    void InitPos()
    {
        LEFT_POS = new Vector3(-440, -74, 0);
        RIGHT_POS = new Vector3(440, -74, 0);
    }

	void UpdateWorker( bool isInit = false )
	{
        // Resets the endpoints each leg so the random offsets below do not pile up across legs.
        InitPos();

		// With int arguments Random.Range excludes the upper bound, so legs last a whole 10 to 19
		// seconds.
		float f_MoveTime = Random.Range ( 10, 20 );
		float f_DelayTime = Random.Range ( 0, 5 );

		if( isInit )
		{
			if( m_DirState == DIR_STATE.LEFT )
			{
				// Shifts only the starting edge by an integer in -80..79.
				LEFT_POS.x += Random.Range ( -80, 80 );
			}
			else if( m_DirState == DIR_STATE.RIGHT )
			{
				RIGHT_POS.x += Random.Range ( -80, 80 );
			}

			f_DelayTime = 0f;
		}
		else
		{
			// Pushes both ends outward by 10 to 29 units, e.g. -440 - 25 gives -465.
			LEFT_POS.x -= Random.Range ( 10, 30 );
			RIGHT_POS.x += Random.Range ( 10, 30 );

			f_DelayTime = Random.Range ( 0, 20 );
		}

		// Stops any running tween so two MoveTo calls never act on the object at once.
		iTween.Stop ( myTF.gameObject );

		Hashtable args = new Hashtable ();

		if( m_DirState == DIR_STATE.LEFT )
		{
			myTF.localPosition = LEFT_POS;
			myTF.localRotation = Quaternion.Euler ( 0f, LEFT_ROT, 0f );

			args.Add( "position",  RIGHT_POS );
			args.Add( "time", f_MoveTime );
			args.Add( "delay", f_DelayTime );
			args.Add( "islocal", true );
			// iTween calls CompleteWorker by this name when the move finishes, so renaming the
			// method breaks the loop.
			args.Add( "oncomplete", "CompleteWorker" );
			args.Add( "looptype", iTween.LoopType.none );
			args.Add( "easetype", iTween.EaseType.linear );
		}
		else if( m_DirState == DIR_STATE.RIGHT )
		{
			myTF.localPosition = RIGHT_POS;
			// A 180 degree Y rotation flips the object to face left while it walks from the right
			// edge.
			myTF.localRotation = Quaternion.Euler ( 0f, RIGHT_ROT, 0f );

			args.Add( "position",  LEFT_POS );
			args.Add( "time", f_MoveTime );
			args.Add( "delay", f_DelayTime );
			args.Add( "islocal", true );
			args.Add( "oncomplete", "CompleteWorker" );
			args.Add( "looptype", iTween.LoopType.none );
			args.Add( "easetype", iTween.EaseType.linear );
		}

		iTween.MoveTo ( myTF.gameObject, args );
	}

	public void CompleteWorker()
	{
		if( Random.Range( 0, 100 ) < 50 )
		{
			m_DirState = DIR_STATE.LEFT;
		}
		else
		{
			m_DirState = DIR_STATE.RIGHT;
		}

		iTween.Stop ( myTF.gameObject );
		UpdateWorker ();
	}

	void OnEnable()
	{
		if( Random.Range( 0, 100 ) < 50 )
		{
			m_DirState = DIR_STATE.LEFT;
		}
		else
		{
			m_DirState = DIR_STATE.RIGHT;
		}

        iTween.Stop(myTF.gameObject);
		UpdateWorker ( true );
	}

	void OnDisable()
	{
		iTween.Stop ( myTF.gameObject );
	}
}
