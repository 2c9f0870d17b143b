/*
 * Each test gets a clean start: a unique temporary PlayerPrefs file, a fresh host and engine, and
 * on Dispose an engine reset and deletion of the file. Tests run one at a time because they share
 * this state.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestSupport {
	/// <summary>Each test starts from a fresh engine and an empty PlayerPrefs file.</summary>
	public abstract class Fresh : IDisposable {
		protected Fresh() {
			Debug.echo = false;
			PlayerPrefs.Path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".prefs");
			PlayerPrefs.Reload();
			Host.Setup();
			Engine.Reset();
		}

		public virtual void Dispose() {
			Engine.Reset();
			File.Delete(PlayerPrefs.Path);
		}

		protected static T Find<T>() where T : UnityEngine.Object { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }
	}
}
