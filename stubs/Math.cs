// Stand-in for the Unity engine's math types (Vector2, Vector3, Quaternion, Color, Mathf): the
// operations the game's scripts use, written for this console host. Not Unity's code.
using System;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2(float x,float y){ this.x=x; this.y=y; }
		public static Vector2 operator +(Vector2 a,Vector2 b){ return new Vector2(a.x+b.x,a.y+b.y); }
		public static implicit operator Vector3(Vector2 v){ return new Vector3(v.x,v.y,0); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x,float y,float z){ this.x=x; this.y=y; this.z=z; }
		public static Vector3 zero { get { return new Vector3(0,0,0); } }
		public static Vector3 one { get { return new Vector3(1,1,1); } }
		public static Vector3 right { get { return new Vector3(1,0,0); } }
		public static Vector3 up { get { return new Vector3(0,1,0); } }
		/// <summary>
		/// Any index other than 0 or 1 gives z in this stub, where Unity's Vector3 indexer throws
		/// IndexOutOfRangeException for an index outside 0 to 2.
		/// </summary>
		public float this[int i] { get { return i==0 ? x : i==1 ? y : z; } }
		public float magnitude { get { return (float)Math.Sqrt(x*x+y*y+z*z); } }
		public Vector3 normalized { get { float m=magnitude; return m>1e-5f ? this/m : zero; } }
		public static Vector3 operator +(Vector3 a,Vector3 b){ return new Vector3(a.x+b.x,a.y+b.y,a.z+b.z); }
		public static Vector3 operator -(Vector3 a,Vector3 b){ return new Vector3(a.x-b.x,a.y-b.y,a.z-b.z); }
		public static Vector3 operator -(Vector3 a){ return new Vector3(-a.x,-a.y,-a.z); }
		public static Vector3 operator *(Vector3 a,float d){ return new Vector3(a.x*d,a.y*d,a.z*d); }
		public static Vector3 operator *(float d,Vector3 a){ return a*d; }
		public static Vector3 operator /(Vector3 a,float d){ return new Vector3(a.x/d,a.y/d,a.z/d); }
		public static float SqrMagnitude(Vector3 v){ return v.x*v.x+v.y*v.y+v.z*v.z; }
		public static Vector3 MoveTowards(Vector3 current,Vector3 target,float maxDistanceDelta){
			Vector3 to=target-current;
			float d=to.magnitude;
			return d<=maxDistanceDelta || d==0 ? target : current+to/d*maxDistanceDelta;
		}
		// Critically damped spring towards target over roughly smoothTime seconds, never overshooting.
		public static Vector3 SmoothDamp(Vector3 current,Vector3 target,ref Vector3 currentVelocity,float smoothTime){
			float dt=Time.deltaTime;
			float omega=2f/Math.Max(0.0001f,smoothTime);
			float k=omega*dt;
			float decay=1f/(1f+k+0.48f*k*k+0.235f*k*k*k);
			Vector3 change=current-target;
			Vector3 temp=(currentVelocity+omega*change)*dt;
			currentVelocity=(currentVelocity-omega*temp)*decay;
			Vector3 output=target+(change+temp)*decay;
			Vector3 past=output-target;
			if(change.x*past.x+change.y*past.y+change.z*past.z<0){
				output=target;
				currentVelocity=zero;
			}
			return output;
		}
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion(float x,float y,float z,float w){ this.x=x; this.y=y; this.z=z; this.w=w; }
		public static Quaternion identity { get { return new Quaternion(0,0,0,1); } }
		// Rotates about z, then x, then y, as Unity's Euler angles do.
		public static Quaternion Euler(float x,float y,float z){ return Axis(0,1,0,y)*Axis(1,0,0,x)*Axis(0,0,1,z); }
		static Quaternion Axis(float ax,float ay,float az,float degrees){
			double half=degrees*Math.PI/360;
			float s=(float)Math.Sin(half);
			return new Quaternion(ax*s,ay*s,az*s,(float)Math.Cos(half));
		}
		public static Quaternion Inverse(Quaternion q){ return new Quaternion(-q.x,-q.y,-q.z,q.w); }
		public static Quaternion operator *(Quaternion a,Quaternion b){
			return new Quaternion(a.w*b.x+a.x*b.w+a.y*b.z-a.z*b.y,
				a.w*b.y-a.x*b.z+a.y*b.w+a.z*b.x,
				a.w*b.z+a.x*b.y-a.y*b.x+a.z*b.w,
				a.w*b.w-a.x*b.x-a.y*b.y-a.z*b.z);
		}
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r,float g,float b,float a=1){ this.r=r; this.g=g; this.b=b; this.a=a; }
		public static Color red { get { return new Color(1,0,0); } }
		public static Color green { get { return new Color(0,1,0); } }
		public static Color white { get { return new Color(1,1,1); } }
	}

	public static class Mathf {
		public const float Infinity=float.PositiveInfinity;
		public static float Abs(float f){ return Math.Abs(f); }
		public static float Sin(float f){ return (float)Math.Sin(f); }
		public static float Clamp(float value,float min,float max){ return value<min ? min : value>max ? max : value; }
		public static int Clamp(int value,int min,int max){ return value<min ? min : value>max ? max : value; }
		// Rounds halves to the even number, as Unity does.
		public static int RoundToInt(float f){ return (int)Math.Round(f); }
		public static float MoveTowards(float current,float target,float maxDelta){
			return Math.Abs(target-current)<=maxDelta ? target : current+Math.Sign(target-current)*maxDelta;
		}
		public static float InverseLerp(float a,float b,float value){ return a!=b ? Clamp((value-a)/(b-a),0,1) : 0; }
	}
}
