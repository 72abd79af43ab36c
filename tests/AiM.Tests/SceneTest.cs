using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds the start's scene with its own data folder; fails when a message threw.</summary>
public abstract class SceneTest : IDisposable
{
	protected readonly string m_data_path = Path.Combine(Path.GetTempPath(), "aim-test-" + Guid.NewGuid().ToString("N"));

	protected SceneTest() {
		Directory.CreateDirectory(m_data_path);
		Environment.SetEnvironmentVariable("AIM_DATA_PATH", m_data_path);
		Screen.dpi = 160;
	}

	protected static AiMCore Core { get { return AiMCore.GetSingleton(); } }

	protected static AiMUserData UserData { get { return Core.GetUserData(); } }

	/// <summary>Builds the scene as the program does, in English, and runs its first frames.</summary>
	protected static void Start(int module = 0) {
		Host.Load(() => AiMStart.BuildScene(module));
		Core.SetCurrentLanguage("en");
		Host.Frames(2);
	}

	protected static bool Shows(string text) { return Host.Controls.Any(c => c.text == text); }

	protected static bool Enabled(string text) { return Host.Controls.Last(c => c.text == text).enabled; }

	protected static bool Active(string name) { return Host.Find(name) != null; }

	protected static void Button(string text) {
		Assert.True(Host.Button(text), "no button " + text);
		Host.Frame();
	}

	/// <summary>A field of the object's type or, when private there, of a base type.</summary>
	protected static T Field<T>(object target, string name) {
		FieldInfo field = null;
		for (Type type = target.GetType(); field == null; type = type.BaseType)
			field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
		return (T) field.GetValue(target);
	}

	protected static void SetField(object target, string name, object value) {
		target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}

	public void Dispose() {
		Assert.Empty(Host.Errors);
		Directory.Delete(m_data_path, true);
	}
}
