using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only the wrapped generic queue holds items; the inherited non-generic Queue storage is never
/// filled, so base Enqueue, Dequeue and Peek see nothing.
/// </summary>
public class DollMoveQueue<T> : Queue {

	private Queue<T> queue = new Queue<T>();
	/// <summary>
	/// Holds the most recently pushed item even after it is dequeued or cleared; default(T) until
	/// the first Push.
	/// </summary>
	private T lastVal = default(T);

	public Queue<T> moveQueue{
		get{return queue;}
		set{queue = value;}
	}

	/// <summary>
	/// Gets the number of elements contained in the queue.
	/// </summary>
	/// <value>The count.</value>
	public override int Count{
		get{
			return queue.Count;
		}
	}

	/// <summary>
	/// Push the specified item.
	/// </summary>
	/// <param name="item">Item.</param>
	public void Push(T item){
		lastVal = item;
		queue.Enqueue(item);
	}

	/// <summary>
	/// Pop this instance.
	/// </summary>
	public T Pop(){
		if(queue.Count > 0){
			return queue.Dequeue();
		}
		return default(T);
	}

	/// <summary>
	/// Peek this instance.
	/// </summary>
	public T Peek(){
		if(queue.Count > 0){
			return queue.Peek();
		}
		return default(T);
	}

	/// <summary>
	/// Last the value.
	/// </summary>
	public T LastValue(){
		return lastVal;
	}

	/// <summary>
	/// Determines whether this instance is empty.
	/// </summary>
	/// <returns><c>true</c> if this instance is empty; otherwise, <c>false</c>.</returns>
	public bool IsEmpty(){
		if(queue.Count == 0){
			return true;
		}
		return false;
	}

	/// <summary>
	/// Clear this instance.
	/// </summary>
	public override void Clear(){
		queue.Clear();
	}
}
