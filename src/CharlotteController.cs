/*
 * Plays Charlotte's skill by taking a magic circle from the pool named by m_ObjectCircle and
 * starting it. AddPool must register the origin circle first, and RemovePool drops the entry.
 */
using UnityEngine;

public class CharlotteController : CharacterSkill {
	
	public CharlotteSkillMagicCircle csmcOriginCharlotteSkillMagicCircle;
	
	public bool bPlay;

	private readonly string m_ObjectCircle = "charlotte_skill_circle";
	
	// Use this for initialization
	void Start ()
	{
		bPlay = false;
	}
	
	// Update is called once per frame
	void Update () 
	{	
		
	}
	
	public void InitSkill()
	{
		bPlay = false;
	}
	
	public override void PlaySkill ()
	{
		// The origin circle only gates the call; the pooled copy is what plays.
		if( csmcOriginCharlotteSkillMagicCircle )
		{
			GameObject SkillObject = PoolManager.GetInstance.GetObject( m_ObjectCircle );
			
			if( SkillObject )
			{
				SkillObject.SetActive( true );
				CharlotteSkillMagicCircle sTemp = SkillObject.GetComponent<CharlotteSkillMagicCircle>();
				sTemp.PlayCharSkill();	
			}		
		}
	}
	
	public override void StopSkill ()
	{		
		
	}
	
	public override void AddPool ()
	{
		base.AddPool ();
		
		// Registers the origin circle's object with a count argument of 2.
		PoolManager.GetInstance.AddPool( csmcOriginCharlotteSkillMagicCircle.gameObject, 2, m_ObjectCircle );
	}
	
	public override void RemovePool ()
	{
		base.RemovePool ();
		
		PoolManager.GetInstance.RemovePool( m_ObjectCircle );
	}	
}
