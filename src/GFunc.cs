/*
 * Static 2D math and GameObject helpers that share no state. They cover segment intersection,
 * linear and curved falloff values, degree-based vector conversion and rotation, string-to-bool
 * parsing, lookup of children by name, and creation of GameObjects with an optional parent,
 * renderer, mesh or component. Each method stands alone, so they can be called in any order.
 */
using System;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;

[System.Serializable]
public class GFunc : MonoBehaviour {
	
	/// <summary>
	/// Tests whether segment p1–p2 and segment d1–d2 cross. It intersects the two infinite lines,
	/// then checks that the point lies within the x and y extent of both segments, with a 0.0001
	/// tolerance. Parallel lines, including collinear overlapping ones, give false.
	/// </summary>
	public static bool IntersectLine( Vector2 p1, Vector2 p2, Vector2 d1, Vector2 d2 ){
		bool r = false;
		
		// A near-vertical segment would give an infinite slope, so its first point is moved 0.002
		// left; e.g. (1,0)-(1,2) becomes (0.998,0)-(1,2), with slope 2/0.002 = 1000.
		if( Mathf.Abs( p1.x - p2.x ) < 0.001f ) p1 = new Vector2( p1.x - 0.002f, p1.y );
		float l1_k = ( p2.y - p1.y ) / ( p2.x - p1.x );
		// Holds the negated y-intercept (k*x - y), which is why the intersection formulas below
		// carry the opposite signs.
		float l1_b = l1_k * p1.x - p1.y;
		
		if( Mathf.Abs( d1.x - d2.x ) < 0.001f ) d1 = new Vector2( d1.x - 0.002f, d1.y );
		float l2_k = ( d2.y - d1.y ) / ( d2.x - d1.x );
		float l2_b = l2_k * d1.x - d1.y;
		float div = ( l1_k - l2_k );
		
		if( div != 0 ){
			float ix = -( l2_b - l1_b ) / div;
			float iy = ( l1_b * l2_k - l2_b * l1_k ) / div;
			r = true;
			
			// An extent is only checked when the segment's two coordinates differ on that axis, so
			// a horizontal segment skips its y test.
			if( ( (p1.x < p2.x) && (ix < p1.x - 0.0001f || ix > p2.x + 0.0001f) ) || ( (p1.x > p2.x) && (ix > p1.x + 0.0001f || ix < p2.x - 0.0001f) ) ) r = false;
			else if( ( (p1.y < p2.y) && (iy < p1.y - 0.0001f || iy > p2.y + 0.0001f) ) || ( (p1.y > p2.y) && (iy > p1.y + 0.0001f || iy < p2.y - 0.0001f) ) ) r = false;
			else if( ( (d1.x < d2.x) && (ix < d1.x - 0.0001f || ix > d2.x + 0.0001f) ) || ( (d1.x > d2.x) && (ix > d1.x + 0.0001f || ix < d2.x - 0.0001f) ) ) r = false;
			if( ( (d1.y < d2.y) && (iy < d1.y - 0.0001f || iy > d2.y + 0.0001f) ) || ( (d1.y > d2.y) && (iy > d1.y + 0.0001f || iy < d2.y - 0.0001f) ) ) r = false;
		}
		
		return r;
	}
	/// <summary>
	/// Returns _KM when _TT is at or below _TMIN, falls linearly to zero at _TMAX, and is zero
	/// beyond it; e.g. _TMIN 2, _TMAX 6, _TT 3, _KM 10 gives (1 - 1/4) * 10 = 7.5.
	/// </summary>
	public static float FloatK( float _TT, float _TMIN, float _TMAX, float _KM ){
		float r = 0;
		if( _TT < _TMAX ){ 
			if( _TT > _TMIN ) r = 1 - ( _TT - _TMIN ) / ( _TMAX - _TMIN ); 
			else r = 1;
			r *= _KM;
		}
		return r;
	}
	public static float toFloat( byte b ){ return (float)b; }
	
	public static float LerpFloat( float valueA, float valueB, float alpha ){
		return valueA*( 1.0f - alpha ) + valueB*alpha; 
	}
	
	public static Vector2 AngleToVector2( float ang ){
		float r =  ang * 0.01745329251994f;
		return new Vector2( Mathf.Cos( r ), Mathf.Sin( r ) );
	}
	
	public static float Vector2ToAngle( Vector2 v ){
		return Mathf.Atan2( v.y, v.x )*57.29578f;
	}
	
	public static Vector2 Vector2Perp( Vector2 v ){
		return new Vector2( -v.y, v.x );
	}
	
	public static Vector2 Vector2RPerp( Vector2 v )
	{
	    return new Vector2( v.y, -v.x );
	}
	
	public static float CrossVector2( Vector2 v1, Vector2 v2 ){
		return v1.x * v2.y - v1.y * v2.x;
	}
	
	/// <summary>
	/// Rotates counter-clockwise by a degrees. x is kept because p.x is overwritten before p.y is
	/// computed.
	/// </summary>
	public static Vector2 RotateByAngle( Vector2 p, float a ){
		float r = 0.01745329251994f * a;
		float x = p.x;
		float c = System.Convert.ToSingle(System.Math.Cos(r));
		float s = System.Convert.ToSingle(System.Math.Sin(r));
		p.x = x*c - p.y*s;
		p.y = x*s + p.y*c;
		return p;
	}
	
	public static bool parseBool( string stringValue ){
		return stringValue == "True" ? true : false;
	}
	
	/// <summary>
	/// Rises from 0 at currentV 0 to 1 at maxP, then falls back to 0 at 1, with each side raised to
	/// the power smooth; e.g. maxP 0.5, smooth 2 and currentV 0.25 or 0.75 both give 0.25. Inputs
	/// outside 0..1 give 0.
	/// </summary>
	public static float GetValueF1( float currentV, float maxP, float smooth ){
		float r = 0;
		if( currentV >= 0 && currentV <= 1 && maxP >= 0 && maxP <= 1 ){
			if( currentV <= maxP ) r = Mathf.Pow( currentV / maxP, smooth );
			else r = Mathf.Pow( 1 - ( currentV - maxP ) / ( 1 - maxP ), smooth );
		}
		return r;
	}
	
	public static GameObject GetChildByName( GameObject parentObject, string childName ){
		// GetComponentsInChildren includes the parent itself and by default skips inactive
		// children. The first name match is returned.
		Component[] allObjects = parentObject.GetComponentsInChildren(typeof(Transform));
		foreach( Transform transform in allObjects ){
			if( transform.name == childName ) return transform.gameObject;
		}
		return null;
	}

	public static Component GetComponentByName( GameObject @object, Type componentType, string componentName ){
		Component[] allObjects = @object.GetComponentsInChildren(componentType);
        foreach( Component component in allObjects ){
            if( component.name == componentName ) return component;
        }
        return null;
	}
	
	public static GameObject CreateObject( Vector3 pos, Vector3 scale, Transform parent, Mesh mesh, bool renderer ){
		GameObject newObject = new GameObject();
		newObject.transform.position = pos;
		newObject.transform.localScale = scale;
		// Unity objects test false when null or destroyed, so a missing parent or mesh is skipped.
		if( parent ) newObject.transform.parent = parent;
		if( renderer ) newObject.AddComponent(typeof(MeshRenderer));
		if( mesh ) ((MeshFilter) newObject.AddComponent(typeof(MeshFilter))).mesh = mesh;
		return newObject;
	}
	
	public static Component  CreateObjectWithComponent( Transform parentTransform, Type componentType ){
		GameObject newObject = new GameObject();
		if( parentTransform ) newObject.transform.parent = parentTransform;
		return newObject.AddComponent(componentType);
	}
}
