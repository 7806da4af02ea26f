using System;
using System.Xml;
using UnityEngine;

public class Treasure : InteractiveObject
{
 	public bool		IsOpen;
	public	AudioClip	SoundOpened;

	TownResources	m_resources;
	ItemList		m_items;

	// Use this for initialization
	protected void Start()
	{
		base.Start();

		SetState( IsOpen );
	}

	public void	ChooseTreasure( int level, int quality )
	{
		// The quality argument indexes this table, so it must be 0 to 3; any other value throws.
		float[]	qualMul			= { 1.0f, 2.0f, 5.0f, 7.50f };
		float	goldPerLevel	= 50.0f;
		float	goldFuzz		= 0.33333333f;

		// generate a gold total for this level of treasure
		float	goldMid			= (level * goldPerLevel * qualMul[ quality ]);
		// For example, level 2 at quality 1 gives a midpoint of 200, so gold falls between about
		// 133 and 267. Level 0 always gives no gold.
		float	gold			= MyRandom.Range( goldMid * (1.0f - goldFuzz), goldMid * (1.0f + goldFuzz) );

		// create our results - we don't need to do this in non
		// immediate mode, but makes for a more uniform output from TurnManager
		m_resources		= new TownResources();
		// The cast truncates the gold toward zero.
		m_resources.Gold	= (int)gold;

		m_items					= new ItemList();

		// Generate up to quality+1 items
		// Chance of first item is 25% at quality 0, rising by 50% per quality level
		// each further item has half the probability of the previous one
		for(float itemProb = 0.25f + quality * 0.5f;
			MyRandom.Value <= itemProb && m_items.Items.Count < quality+1; 
			itemProb *= 0.5f)
		{
			// Item quality runs from 0.5 at quality 0 to 2.0 at quality 3.
			float	itemQuality		= 0.5f + quality / 2.0f;

			// generate the item
			Item	item			= ItemGenerator.GenerateRandomItem( level/4, level/2, itemQuality );

			m_items.Items.Add( item );
		}
	}

	void SetState( bool bState )
	{
		IsOpen	= bState;

		// Only opening has an effect; setting the state back to closed neither raises the chest
		// nor re-enables collision.
		if (IsOpen)
		{
			// move down a bit
			transform.Translate( new Vector3(0, -0.2f, 0) );

			// disable collision
			collider.enabled	= false;
		}
	}


	public override void OnMouseUpAsButton()
	{
		if (TurnManager.Instance.Mode == TurnManager.TurnModes.Adventure &&
			!TurnManager.Instance.Paused &&
			!IsOpen )
		{
			// check our distance
			Transform	player		= Dungeon.Instance.GetActivePlayer();
			Vector3		posPlayer	= player.position;
			// The chest's height is set to zero, but the player's height is kept in the distance.
			float		distance	= Vector3.Distance( posPlayer, new Vector3(transform.position.x, 0, transform.position.z) );
			
			Debug.Log( "Distance " + distance );
			// if close enough, open the chest!
			if (distance <= 1.1f)
			{
				// this counts as a user's move
				TurnManager.Instance.UserActed();

				Debug.Log( "Chest Opened " + transform.position );

				// The reward is shown before the object is destroyed, since it relies on this
				// chest's data; the sound plays from its own object, so it outlives the chest.
				SetState( true );
				TurnManager.Instance.ShowReward( "Treasure!",
												m_resources,
												m_items.Items, 0 );
				AudioSource.PlayClipAtPoint( SoundOpened, transform.position, FlowController.SoundVolume );

				Game.TreasureFound();

				// turn off
				GameObject.Destroy( gameObject );
			}
			else
			{
				Debug.Log( "Chest too far to open " + transform.position );
			}
		}
	}


	public override void	ReadXml( XmlReader reader )
	{
		base.ReadXml( reader );

		// These reads must follow the same order as the writes in WriteXml.
		m_resources	= reader.Read<TownResources>();
		m_items		= reader.Read<ItemList>();
	}


	public override void	WriteXml( XmlWriter writer )
	{
		base.WriteXml( writer );

		writer.Write( m_resources );
		writer.Write( m_items );
	}
}
