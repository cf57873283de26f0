using UnityEngine;

/// <summary>
/// The harvest icons that pop out of a farm plot: the same icons as an enemy's drop, copied from a
/// template sprite of their own.
/// </summary>
public class FarmDropItemManager : EnemyDieDropItemManager
{
	protected override int TemplateId { get { return 16503; } }
}
