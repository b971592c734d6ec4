using System;

/// <summary>
/// One shared instance of T, made on first use through T's constructor, which may be private
/// (GameContext, IAPManager and RoomManager keep theirs private so that no other code creates one).
/// </summary>
public class Singleton<T> where T : class
{
	private static T instance = null;

	public static T GetInstance
	{
		get
		{
			if (instance == null)
			{
				instance = (T)Activator.CreateInstance(typeof(T), true);
			}
			return instance;
		}
	}
}
