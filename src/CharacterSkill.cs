/*
 * Base for character skills; all four hooks default to doing nothing.
 */
using UnityEngine;

public abstract class CharacterSkill : MonoBehaviour {
	
	public virtual void PlaySkill()
	{}
	
	public virtual void StopSkill()
	{}
	
	public virtual void AddPool()
	{}
	
	public virtual void RemovePool()
	{}
	
}
