/*
 * Interstitial format adding nothing beyond its base's load result and ADService access.
 */
using UnityEngine;

public class ADServiceInterstitial : ADServiceFormat {
}
