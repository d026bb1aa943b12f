/*
 * Sprite renderers for two parent animals and their combination result.
 */
using UnityEngine;

public class MatchingHintObject : DisplayBase
{
	public SpriteRenderer animal1;
	public SpriteRenderer animal2;
	public SpriteRenderer result;
}
