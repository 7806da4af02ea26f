/*
 * Buffers one pending player action (idle, move or turn) and hands it to the turn system. While in
 * adventure mode and not paused, Update reports a pending action to TurnManager through UserActed
 * each frame; in any other mode the pending action is discarded. UpdatePlayerTurn applies the
 * action through BlockMoveController and then clears it.
 */
using UnityEngine;

[RequireComponent (typeof(BlockMoveController))]
public class PlayerController : MonoBehaviour
{
	enum UserActions
	{
		Move,
		Turn,
		Idle
	};

	class UserAction
	{
		public	UserActions	action;

		// move
		public GridDirection direction;
		public int rotation;

		// construct
		public UserAction( UserActions actionType )
		{
			action = actionType;
		}
	}

	/// <summary>
	/// Holds only one action, so a later Act call overwrites an earlier one that has not been
	/// applied.
	/// </summary>
	UserAction				m_nextAction;
	BlockMoveController		m_mover;

	// Use this for initialization
	void Start () 
	{
		m_mover = GetComponent<BlockMoveController>();
	}

	public void ActIdle()
	{
		m_nextAction = new UserAction( UserActions.Idle );
	}

	public void ActMove( GridDirection dir )
	{
		m_nextAction = new UserAction( UserActions.Move );
		m_nextAction.direction = dir;
	}

	public void ActTurn( int rot )
	{
		m_nextAction = new UserAction( UserActions.Turn );
		m_nextAction.rotation = rot;
	}

	// Update is called once per frame
	void Update () 
	{
		if (TurnManager.Instance.Paused)
		{
			// do nothing if paused
		}
		else if (TurnManager.Instance.Mode == TurnManager.TurnModes.Adventure)
		{
			if (m_nextAction != null )
				TurnManager.Instance.UserActed();
		}
		else
		{
			// Dropping input here keeps actions given outside adventure mode from running later.
			m_nextAction = null;
		}
	}

	void UpdatePlayerTurn()
	{
		if (m_nextAction != null)
		{
			switch (m_nextAction.action)
			{
			case UserActions.Idle:
				break;
			case UserActions.Move:
				m_mover.MoveTo( m_nextAction.direction );
				break;

			case UserActions.Turn:
				m_mover.Turn( m_nextAction.rotation );
				break;
			}

			// Clearing after applying makes each buffered action run once.
			m_nextAction = null;
		}
	}
}
