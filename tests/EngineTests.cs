using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class EngineTests
{
	static void Set(object target, string field, object value)
	{
		for (System.Type t = target.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (f != null) { f.SetValue(target, value); return; }
		}
		throw new System.ArgumentException(field);
	}

	[Fact]
	public void LockPinsTheLockedAxesAfterUpdate()
	{
		Engine.Reset();
		Lock locker = null;
		Engine.RegisterScene("Locked", () =>
		{
			GameObject go = new GameObject("locked");
			go.transform.localPosition = new Vector3(1f, 2f, 3f);
			locker = go.AddComponent<Lock>();
			Set(locker, "isPositionLockEnabled", true);
			Set(locker, "isYPositionLocked", true);
		});
		Engine.LoadScene("Locked");
		Engine.Step();
		locker.transform.localPosition = new Vector3(5f, 6f, 7f);
		Engine.Step();
		Assert.Equal(new Vector3(5f, 2f, 7f), locker.transform.localPosition);
	}
}
