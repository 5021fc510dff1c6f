/*
 * Holds one skill-activation sound file name and a list of hit sound file names, both set by the
 * constructor.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillSoundSet
{
  public SkillSoundSet( string activeSound, List<string> skillHitSound)
  {
    SkillActiveFileName = activeSound;
    SkillHitFileName = skillHitSound;
  }

  public string SkillActiveFileName { get; private set; }
  public List<string> SkillHitFileName { get; private set; }
}
