/*
 * Shows a stage number as up to two digit sprites and a block number as one digit sprite on a
 * sign. Start finds the three child sprites by name, and SetSignData then picks each sprite's
 * frame from its own atlas.
 */
using UnityEngine;

public class BlockGroupSign : MonoBehaviour {
	// Use this for initialization
	void Start () 
	{
		m_stageNumberOne = transform.FindChild( "StageNumberOne" ).gameObject.GetComponent<exSprite>();
		m_stageNumberTen = transform.FindChild( "StageNumberTen" ).gameObject.GetComponent<exSprite>();
		m_stageBlockNumber = transform.FindChild( "StageBlockNumber" ).gameObject.GetComponent<exSprite>();
	}
	public void SetSignData( int i_nStageNumber, int i_nStageBlock )
	{
		// If Start has not run yet the fields are still null, so the call logs an error and
		// changes nothing.
		if( GameObject.ReferenceEquals(m_stageNumberOne,null) || GameObject.ReferenceEquals(m_stageNumberTen,null) || 
			GameObject.ReferenceEquals(m_stageBlockNumber,null) )
		{
			Debug.LogError( "Sign GameObjects are not initialized!" );
			return;	
		}
		
		//	Set Stage Number
		if( i_nStageNumber < 10 )
		{
			m_stageNumberTen.gameObject.SetActive(false);
			// Frames are the digit plus one: stage 7 shows frame 8 on the ones sprite, with the
			// tens sprite hidden.
			m_stageNumberOne.SetSprite( m_stageNumberOne.atlas, i_nStageNumber + 1 );
		}
		else
		{
			m_stageNumberTen.gameObject.SetActive(true);
			if( i_nStageNumber >= 100) // if Stage number >=100, display 99
			{ 
				m_stageNumberTen.SetSprite( m_stageNumberTen.atlas, 10 );
				m_stageNumberOne.SetSprite( m_stageNumberOne.atlas, 10 );		
			}
			else
			{
				// Stage 47 gives tens frame 5 and ones frame 8.
				m_stageNumberTen.SetSprite( m_stageNumberTen.atlas, i_nStageNumber / 10 + 1 );
				m_stageNumberOne.SetSprite( m_stageNumberOne.atlas, i_nStageNumber % 10 + 1 );
			}
		}
		
		//	Set Stage Block Number
		m_stageBlockNumber.SetSprite( m_stageBlockNumber.atlas, i_nStageBlock + 1 );
	}
	// Update is called once per frame
	void Update () {
	
	}
	
	private exSprite m_stageNumberOne;
	private exSprite m_stageNumberTen;
	private exSprite m_stageBlockNumber;
	
}
