using System;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Maths, time and reflection helpers of the framework.
/// </summary>
public static class CUtils
{
	private static int s_RealTimeFrame = -1;
	private static float s_RealTime = 0.0f;
	private static float s_RealDeltaTime = 0.0f;

	public enum EaseType
	{
		EaseInQuadratic
	}

	// the time of the last frame, scaled by Time.timeScale
	public static float DeltaTime
	{
		get
		{
			return Time.deltaTime;
		}
	}

	// the real time of the last frame, whatever Time.timeScale is; measured between frames in which
	// it is asked for, else the frame's delta time
	public static float DeltaTimeUnaffected
	{
		get
		{
			if (Time.frameCount != s_RealTimeFrame)
			{
				float realTime = Time.realtimeSinceStartup;
				s_RealDeltaTime = (Time.frameCount == s_RealTimeFrame + 1) ? realTime - s_RealTime : Time.deltaTime;
				s_RealTimeFrame = Time.frameCount;
				s_RealTime = realTime;
			}
			return s_RealDeltaTime;
		}
	}

	public static float Clamp(float aValue, float aMin, float aMax)
	{
		if (aValue < aMin)
		{
			return aMin;
		}
		if (aValue > aMax)
		{
			return aMax;
		}
		return aValue;
	}

	public static float GetEaseFactor(EaseType aType, float aValue, float aReference, float aRange)
	{
		return GetEaseFactor(aType, aValue, aReference, aRange, 0.0f);
	}

	/// <summary>
	/// How far aValue lies from aReference, as a part of aRange (0 to 1), eased; never below
	/// aMinFactor. E.g. EaseInQuadratic, distance 50, range 100: 0.25.
	/// </summary>
	public static float GetEaseFactor(EaseType aType, float aValue, float aReference, float aRange, float aMinFactor)
	{
		float factor = 1.0f;
		if (aRange != 0.0f)
		{
			factor = Clamp(Math.Abs(aValue - aReference) / Math.Abs(aRange), 0.0f, 1.0f);
		}

		switch (aType)
		{
			case EaseType.EaseInQuadratic:
				factor = factor * factor;
				break;
		}

		return Math.Max(factor, aMinFactor);
	}

	/// <summary>
	/// Removes from every delegate field of aOwner (events included) the handlers whose target is
	/// aListenersFrom.
	/// </summary>
	public static void RemoveAllHandlers(object aOwner, object aListenersFrom)
	{
		for (Type type = aOwner.GetType(); type != null; type = type.BaseType)
		{
			foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				Delegate handlers = field.GetValue(aOwner) as Delegate;
				if (handlers == null)
				{
					continue;
				}
				Delegate remaining = handlers;
				foreach (Delegate handler in handlers.GetInvocationList())
				{
					if (handler.Target == aListenersFrom)
					{
						remaining = Delegate.Remove(remaining, handler);
					}
				}
				if (remaining != handlers)
				{
					field.SetValue(aOwner, remaining);
				}
			}
		}
	}

	// writes the string with its length in front, as ReadFromStreamString reads it
	public static void WriteToStream(Stream aStream, string aString)
	{
		BinaryWriter writer = new BinaryWriter(aStream, Encoding.UTF8);
		writer.Write(aString);
		writer.Flush();
	}

	public static string ReadFromStreamString(Stream aStream)
	{
		BinaryReader reader = new BinaryReader(aStream, Encoding.UTF8);
		return reader.ReadString();
	}
}
