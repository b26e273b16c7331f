// Stand-in for Unity's Android bridge (AndroidJavaObject / AndroidJavaClass), a device: a plain
// stand-in. The few Java classes the game uses are modelled (android.content.Intent, java.io.File,
// android.net.Uri, the Unity player's activity), and startActivity prints the intent it gets.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		const string IntentClass = "android.content.Intent";
		const string FileClass = "java.io.File";
		const string UriClass = "android.net.Uri";
		const string PlayerClass = "com.unity3d.player.UnityPlayer";
		const string ActivityClass = "com.unity3d.player.UnityPlayerActivity";

		// android.content.Intent's string constants, with their values on Android.
		static readonly Dictionary<string, string> IntentConstants = new Dictionary<string, string>
		{
			["ACTION_SEND"] = "android.intent.action.SEND",
			["ACTION_VIEW"] = "android.intent.action.VIEW",
			["EXTRA_SUBJECT"] = "android.intent.extra.SUBJECT",
			["EXTRA_TITLE"] = "android.intent.extra.TITLE",
			["EXTRA_TEXT"] = "android.intent.extra.TEXT",
			["EXTRA_STREAM"] = "android.intent.extra.STREAM",
		};

		static AndroidJavaObject activity;

		readonly string javaClass;

		// An intent's action, MIME type and extras (null for other classes).
		string action, mimeType;
		readonly Dictionary<string, object> extras = new Dictionary<string, object>();

		// A java.io.File's path, or an android.net.Uri's text.
		readonly string value;

		/// <summary>
		/// Only File and Uri keep their first argument; for other classes the constructor arguments
		/// are ignored and no Java object is made.
		/// </summary>
		public AndroidJavaObject(string className, params object[] args)
		{
			javaClass = className;
			args = args ?? new object[0];
			if (className == FileClass && args.Length >= 1)
				value = Text(args[0]);
			else if (className == UriClass && args.Length >= 1)
				value = Text(args[0]);
		}

		public void Call(string methodName, params object[] args)
		{
			Invoke(methodName, args ?? new object[0]);
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			return (ReturnType)Invoke(methodName, args ?? new object[0]);
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			args = args ?? new object[0];
			// Android's Uri.fromFile makes the path absolute; here the stored path is used as
			// given, so a relative path stays relative.
			if (javaClass == UriClass && methodName == "fromFile" && args.Length == 1 && args[0] is AndroidJavaObject file && file.javaClass == FileClass)
				return (ReturnType)(object)new AndroidJavaObject(UriClass, "file://" + file.value);
			if (javaClass == UriClass && methodName == "parse" && args.Length == 1)
				return (ReturnType)(object)new AndroidJavaObject(UriClass, Text(args[0]));
			throw new InvalidOperationException("Android stand-in: no static method " + methodName + " on " + javaClass);
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			if (javaClass == IntentClass && typeof(FieldType) == typeof(string) && IntentConstants.TryGetValue(fieldName, out string constant))
				return (FieldType)(object)constant;
			if (javaClass == PlayerClass && fieldName == "currentActivity" && typeof(FieldType) == typeof(AndroidJavaObject))
			{
				if (activity == null)
					activity = new AndroidJavaObject(ActivityClass);
				return (FieldType)(object)activity;
			}
			throw new InvalidOperationException("Android stand-in: no static field " + fieldName + " on " + javaClass);
		}

		object Invoke(string methodName, object[] args)
		{
			if (javaClass == IntentClass)
			{
				switch (methodName)
				{
					case "setAction" when args.Length == 1:
						action = Text(args[0]);
						return this;
					case "setType" when args.Length == 1:
						mimeType = Text(args[0]);
						return this;
					case "putExtra" when args.Length == 2:
						extras[Text(args[0])] = args[1];
						return this;
				}
			}
			else if (javaClass == FileClass)
			{
				switch (methodName)
				{
					case "exists" when args.Length == 0:
						return value != null && (System.IO.File.Exists(value) || System.IO.Directory.Exists(value));
					case "getPath" when args.Length == 0:
					// Returns the path as given, where Java's getAbsolutePath resolves a relative
					// path against the working directory.
					case "getAbsolutePath" when args.Length == 0:
						return value;
				}
			}
			else if (javaClass == UriClass)
			{
				if (methodName == "toString" && args.Length == 0)
					return value;
			}
			else if (javaClass == ActivityClass)
			{
				// startActivity only logs the intent; no activity is started.
				if (methodName == "startActivity" && args.Length == 1 && args[0] is AndroidJavaObject intent && intent.javaClass == IntentClass)
				{
					Debug.Log("Android startActivity: " + intent);
					return null;
				}
			}
			// Unmodelled calls throw InvalidOperationException here rather than Unity's
			// AndroidJavaException.
			throw new InvalidOperationException("Android stand-in: no method " + Describe(methodName, args) + " on " + javaClass);
		}

		static string Text(object o) => o?.ToString() ?? "null";

		static string Describe(string methodName, object[] args)
		{
			return methodName + "(" + string.Join(", ", args.Select(Text)) + ")";
		}

		public override string ToString()
		{
			if (javaClass == IntentClass)
			{
				string text = string.Join(", ", extras.Select(kv => kv.Key + "=" + Text(kv.Value)));
				return "Intent action=" + (action ?? "null") + " type=" + (mimeType ?? "null") + " extras={" + text + "}";
			}
			if (javaClass == UriClass)
				return value ?? "";
			if (javaClass == FileClass)
				return FileClass + " " + value;
			return javaClass;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
