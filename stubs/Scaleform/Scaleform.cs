// Stand-in for Scaleform, the Flash movie renderer (namespaces Scaleform and Scaleform.GFx). A renderer,
// so a plain stand-in: a movie plays nothing and Flash calls nothing. SFManager keeps the live movies in
// SFMovieList (a Movie joins it when made and leaves it by DestroyMovie) and its Update calls each
// movie's Update. A host drives a movie by calling the methods Flash would call on it (e.g. EndFrame).
// Host-facing: Movie.MovieName (the file asked for), Value.Members and Value.Invoked.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Scaleform.GFx;

namespace Scaleform
{
	public class SFInitParams
	{
		public void Print()
		{
			Debug.Log("SFInitParams");
		}
	}

	public class SFMovieCreationParams
	{
		internal string MovieName;

		internal SFMovieCreationParams(string movieName)
		{
			MovieName = movieName;
		}
	}

	public class SFManager
	{
		public List<Movie> SFMovieList = new List<Movie>();

		public SFManager(SFInitParams initParams)
		{
		}

		public void Init()
		{
		}

		public void ProcessCommands()
		{
		}

		/// <summary>Calls Update on each live movie.</summary>
		public void Update()
		{
			foreach (Movie movie in SFMovieList.ToArray())
				movie.Update();
		}

		public void Advance(float deltaTime)
		{
		}

		public void DestroyMovie(Movie movie)
		{
			SFMovieList.Remove(movie);
		}
	}

	/// <summary>The camera component that owns the Scaleform manager.</summary>
	public class SFCamera : MonoBehaviour
	{
		public SFManager SFMgr;
		public SFInitParams InitParams = new SFInitParams();

		public virtual void Awake()
		{
			SFMgr = new SFManager(InitParams);
		}

		public virtual void Update()
		{
			if (SFMgr != null)
				SFMgr.Update();
		}

		public SFManager GetSFManager()
		{
			return SFMgr;
		}

		public SFMovieCreationParams CreateMovieCreationParams(string swfName)
		{
			return new SFMovieCreationParams(swfName);
		}

		public void UnityRenderEvent(int eventId)
		{
		}

		/// <summary>Started by name from the camera's Start; renders nothing at each frame's end.</summary>
		public IEnumerator CallPluginAtEndOfFrames()
		{
			while (true)
			{
				yield return new WaitForEndOfFrame();
				UnityRenderEvent(1);
			}
		}
	}
}

namespace Scaleform.GFx
{
	public class Movie
	{
		public SFManager sfMgr;
		public string MovieName;

		public Movie(SFManager sfmgr, SFMovieCreationParams cp)
		{
			sfMgr = sfmgr;
			MovieName = cp.MovieName;
			sfMgr.SFMovieList.Add(this);
		}

		public void SetFocus(bool focus)
		{
		}

		public virtual void Update()
		{
		}
	}

	/// <summary>A Flash value: members set on it are kept, and Invoke records the function name.</summary>
	public class Value
	{
		public readonly Dictionary<string, object> Members = new Dictionary<string, object>();
		public readonly List<string> Invoked = new List<string>();

		public Value()
		{
		}

		public void SetMember(string name, object value)
		{
			Members[name] = value;
		}

		public bool Invoke(string name, Value[] args, ref Value result)
		{
			Invoked.Add(name);
			return true;
		}
	}
}
