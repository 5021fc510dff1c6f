/*
 * A Beast subtype that adds nothing of its own; all of its behaviour comes from Beast.
 */
using UnityEngine;

public class BeastSuper : Beast
{
    public BeastSuper()
    {
    }
}
