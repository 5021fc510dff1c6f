/*
 * Subclass of TitlePage that adds nothing; it only passes the App to the base constructor.
 */
using UnityEngine;

    public class TitlePage_Mobile : TitlePage
    {
        public TitlePage_Mobile ( App app ) : base ( app ) { }
    }
