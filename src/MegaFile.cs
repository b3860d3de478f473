using System;
using UnityEngine;

[System.Serializable]
public class MegaBezFloatKey
{
	public float 			val;						// value
	public float 			intan;						// inward tangent
	public float 			outtan;						// outward tangent
	public float 			intanx;						// x distance for the in tangent
	public float 			outtanx;					// x distance for out tangent
	public float			coef0, coef1, coef2, coef3;	// calculated coefficients
};


[System.Serializable]
public class MegaBezVector3Key
{
	public Vector3	val;
	public Vector3	intan;
	public Vector3	outtan;
	public Vector3	coef1, coef2, coef3;
}

/// <summary>
/// Keyed curve base: Times holds one ascending time per key.
/// </summary>
[System.Serializable]
public class MegaControl
{
	public float[]		Times;
	[HideInInspector]
	public int			lastkey = 0;
	[HideInInspector]
	public float		lasttime;

	public virtual float GetFloat(float time) 				{ return 0.0f; }
	public virtual Vector3 GetVector3(float time)			{ return Vector3.zero; }

	/// <summary>
	/// Returns i with Times[i] &lt;= t &lt; Times[i+1]. Times before Times[1] give 0, and times at
	/// or after the last key give the last segment; e.g. Times {0,1,2,3} with t 2.5 gives 2. Needs
	/// at least two times.
	/// </summary>
	public int GetKey(float t)
	{
		if ( t <= Times[1] )
		{
			return 0;
		}
		else if ( t >= Times[Times.Length - 1] )
		{
			return Times.Length - 2;
		}
		// Do a quick test to see if we are still within our last segment
		int i = lastkey;
		if ( t >= Times[i] && t < Times[i + 1] )
		{
			return i;
		}
		// Starting low at -1 lets the search reach segment 0.
		return BinSearch(t, -1, Times.Length - 1);
	}

	private int BinSearch(float t, int low, int high)
	{
		int mid = 0;

		while ( (high - low) > 1 )
		{
			mid = (high + low) / 2;
			if ( t < Times[mid] )
			{
				high = mid;
			}
			else
			{
				// The search stops once t lies between Times[mid] and Times[mid+1].
				if ( t > Times[mid + 1] )
				{
					low = mid;
				}
				else
					break;
			}
		}
		return mid;
	}
}

[System.Serializable]
public class MegaBezVector3KeyControl : MegaControl
{
	public MegaBezVector3Key[]	Keys;
	/// <summary>
	/// Tangents are multiplied by this and by a third of the segment length to place the Bezier
	/// control points.
	/// </summary>
	const float 				SCALE = 4800.0f;		// For new Bezier with normalized arclength dont need scale

	public Vector3	f;

	// Scale the control handles, need to do this as a function as well so can also adjust coefs
	public void Scale(float scl)
	{
		for ( int i= 0; i < Keys.Length; i++ )
		{
			Keys[i].val *= scl;
			Keys[i].intan *= scl;
			Keys[i].outtan *= scl;
		}

		// Coefficients depend on values and tangents, so they are rebuilt after every change.
		InitKeys();
	}

	// Scale the control handles, need to do this as a function as well so can also adjust coefs
	public void Scale(Vector3 scl)
	{
		for ( int i= 0; i < Keys.Length; i++ )
		{
			Keys[i].val.x *= scl.x;
			Keys[i].val.y *= scl.y;
			Keys[i].val.z *= scl.z;
			Keys[i].intan.x *= scl.x;
			Keys[i].intan.y *= scl.y;
			Keys[i].intan.z *= scl.z;
			Keys[i].outtan.x *= scl.x;
			Keys[i].outtan.y *= scl.y;
			Keys[i].outtan.z *= scl.z;
		}

		InitKeys();
	}

	public void Move(Vector3 offset)
	{
		for ( int i= 0; i < Keys.Length; i++ )
		{
			Keys[i].val += offset;
			Keys[i].intan += offset;
			Keys[i].outtan += offset;
		}
		InitKeys();
	}

	public void Rotate(Matrix4x4 tm)
	{
		for ( int i= 0; i < Keys.Length; i++ )
		{
			Keys[i].val = tm.MultiplyPoint3x4(Keys[i].val);
			Keys[i].intan = tm.MultiplyPoint3x4(Keys[i].intan);
			Keys[i].outtan = tm.MultiplyPoint3x4(Keys[i].outtan);
		}
		InitKeys();
	}

	// Call this if you change the keys at runtime
	public void InitKeys()
	{
		// Here intan and outtan hold the two inner control points. The coefficients make c1·a³ +
		// c2·a² + c3·a + val equal this key at a = 0 and the next key at a = 1. The last key gets
		// none, because GetKey never returns it as a segment start.
		for ( int i = 0; i < (Keys.Length - 1); i++ )
		{
			float seglen = Times[i + 1] - Times[i];
			Vector3 intan = (Keys[i].val + Keys[i].outtan * SCALE * (seglen / 3.0f));
			Vector3 outtan = (Keys[i + 1].val + Keys[i + 1].intan * SCALE * (seglen/ 3.0f));

			Keys[i].coef1 = Keys[i + 1].val + 3.0f * (intan - outtan) - Keys[i].val;
			Keys[i].coef2 = 3.0f * (outtan - 2.0f * intan + Keys[i].val);
			Keys[i].coef3 = 3.0f * (intan - Keys[i].val);
		}
	}

	public void Interp(float alpha, int key)
	{
		// Segment ends return the stored values exactly.
		if ( alpha == 0.0f )
			f = Keys[key].val;
		else if ( alpha == 1.0f )
			f = Keys[key + 1].val;
		else
		{
			float alphasq = alpha * alpha;
			float alphacp = alphasq * alpha;

			f.x = Keys[key].coef1.x * alphacp + Keys[key].coef2.x * alphasq + Keys[key].coef3.x * alpha + Keys[key].val.x;
			f.y = Keys[key].coef1.y * alphacp + Keys[key].coef2.y * alphasq + Keys[key].coef3.y * alpha + Keys[key].val.y;
			f.z = Keys[key].coef1.z * alphacp + Keys[key].coef2.z * alphasq + Keys[key].coef3.z * alpha + Keys[key].val.z;
		}
	}

	// Return a pos for given alpha value

	public override Vector3 GetVector3(float t)
	{
		// A single key gives a constant value.
		if ( Times.Length == 1 )
			return Keys[0].val;

		int key = GetKey(t);
		// Fraction through the segment: with keys at 2 and 4, t = 3 gives 0.5. Clamping holds the
		// end values for times outside the key range.
		float alpha = (t - Times[key]) / (Times[key + 1] - Times[key]);
		if ( alpha < 0.0f ) alpha = 0.0f;
		if ( alpha > 1.0f ) alpha = 1.0f;
		Interp(alpha, key);
		// Cached so the next GetKey call can skip the search.
		lastkey = key;
		lasttime = t;
		return f;
	}
}
