/*
 * Serializable web-view margins with value equality: two insets are equal when all four sides
 * match, and == and != follow Equals.
 */
using UnityEngine;

[System.Serializable]
public class UniWebViewEdgeInsets
{
	
	
	public int top;
	public int left;
	public int bottom;
	public int right;
	
	/// <summary>
	/// The parameters run top, left, bottom, right, which is not clockwise order.
	/// </summary>
	public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight)
	{
		top=aTop;
		left=aLeft;
		bottom=aBottom;
		right=aRight;
	}
	
	/// <summary>
	/// Hashing the sum gives equal insets equal hashes, but different insets can collide: (1,2,3,4)
	/// and (4,3,2,1) both hash the sum 10.
	/// </summary>
	public override int GetHashCode ()
	{
		return (top + left + bottom + right).GetHashCode ();
	}
	
	public override bool Equals (object obj)
	{
		if (obj == null || GetType () != obj.GetType ()) {
			return false;
		}
		
		UniWebViewEdgeInsets insets=(UniWebViewEdgeInsets)obj;
		return top == insets.top && left==insets.left && bottom==insets.bottom && right==insets.right;
	}
	
	public static bool operator == (UniWebViewEdgeInsets inset1, UniWebViewEdgeInsets inset2) {
		// ReferenceEquals avoids calling this operator again; two nulls compare equal, and null
		// against an instance does not.
		if (object.ReferenceEquals(inset1, null)) {
			return object.ReferenceEquals(inset2, null);
		}
		return inset1.Equals(inset2);
	}
	
	public static bool operator != (UniWebViewEdgeInsets inset1, UniWebViewEdgeInsets inset2) {
		return !(inset1 == inset2);
	}
}
