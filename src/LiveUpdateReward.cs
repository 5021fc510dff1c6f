/*
 * Static integer table indexed by position; the shown code only declares it.
 */
using UnityEngine;
using Allanex.Service;
using Allanex;

static public class LiveUpdateReward
{
    static public int[] RefundProductAuto1220 = { 0, 30, 45, 60, 75, 90, 105, 120, 135, 150, 165, 170, 180, 190, 200, 210, 220, 230, 240, 250, 260, 270, 300, 300, 300, 300, 300, 300, 300, 300, 300, 300, 400, 500, 450, 400, 350, 300, 250, 200, 150, 100, 150, 200, 0, -500, -1500, -2500, -3500 };
}
