/*
 * Subclass of TitlePage that adds nothing; it only passes the App to the base constructor.
 */
using UnityEngine;

public class TitlePage_Unity : TitlePage
{
    public TitlePage_Unity ( App app ) : base ( app ) { }
}
