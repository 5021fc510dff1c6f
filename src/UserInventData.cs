/*
 * Per-user state of one invention: its type, a level starting at 0, and the time of its last
 * level-up, which the constructor sets to a fixed past time.
 */
using System;

public class UserInventData
{
  public eInvent Type;
  public int Level;
  public DateTime LastLevelUpTime;

  public UserInventData(eInvent type)
  {
    this.Type = type;
    Level = 0;
    // 将最后的升级时间设置成 6月25号的话, 无论如何都可以升级
    this.LastLevelUpTime = new DateTime(2018, 6, 25);
  }
}
