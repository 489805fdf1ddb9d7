/*
 * Contracts for objects exposing a transform and for repositionable item layers.
 */
using UnityEngine;
using System.Collections.Generic;

public interface ITransform
{
	Transform transform { get; }
}

public interface IItemLayer : ITransform
{
	List<Transform> ActiveItems { get; }
	Vector2 ItemSize { get; set; }
	IceMoveItem MoveItem { get; }
	void Reposition();
}
