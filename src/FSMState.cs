/*
 * Base for pawn states: the owning Pawn calls Enter on a switch, Doing every frame, and Exit when
 * leaving.
 */
using UnityEngine;

public abstract class FSMState
{
	protected Pawn owner;

	public abstract void Enter();

	public abstract void Doing();

	public abstract void Exit();

	public virtual void OnCollisionEnter(Collision2D col)
	{
	}
}
