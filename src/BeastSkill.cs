using System.Collections.Generic;

/// <summary>
/// A battle beast's skill at run time: its attribute row, whether it is running, what ends it, and
/// the skill spots still ahead on this stage.
/// </summary>
public class BeastSkill
{
    public BeastSkillAttr Attribute { get; private set; }

    /// <summary>
    /// True from the moment the skill fires until OnSkillFinish runs; while it is on, the skill is
    /// not tried again.
    /// </summary>
    public bool IsSkillOn { get; set; }

    /// <summary>
    /// Undoes what the running skill did and switches it off. The skill patterns replace it on every
    /// activation; it is never null.
    /// </summary>
    public System.Action OnSkillFinish;

    /// <summary>
    /// The attribute of the skill projectile in flight; cleared when the skill finishes and when the
    /// stage changes.
    /// </summary>
    public ProjectileAttr ProjectileAttr { get; set; }

    public List<SkillTrySpotInfo> TrySpots { get; set; }

    public BeastSkill(BeastSkillAttr attr, List<SkillTrySpotInfo> trySpots)
    {
        this.Attribute = attr;
        this.TrySpots = trySpots;
        this.IsSkillOn = false;
        this.OnSkillFinish = this.release;
    }

    /// <summary>
    /// Ends the skill at once, as when the beast escapes: the finish callbacks run and the skill is
    /// off even if they were replaced by ones that do not switch it off.
    /// </summary>
    public void ForceRelease()
    {
        this.OnSkillFinish();
        this.release();
    }

    private void release()
    {
        this.IsSkillOn = false;
        this.ProjectileAttr = null;
    }
}
