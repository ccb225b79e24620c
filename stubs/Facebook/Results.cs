// Stand-in for the Facebook SDK for Unity's result types (Facebook.Unity), written for this project; not Facebook's code.
using System.Collections.Generic;
using System.Text.Json;

namespace Facebook.Unity
{
	public interface IResult
	{
		string Error { get; }
		IDictionary<string, object> ResultDictionary { get; }
		string RawResult { get; }
	}

	public interface ILoginResult : IResult { }
	public interface IGraphResult : IResult { }
	public interface IAppRequestResult : IResult { }

	/// <summary>One answer of the stand-in: RawResult is the JSON text of ResultDictionary.</summary>
	internal class FBResult : ILoginResult, IGraphResult, IAppRequestResult
	{
		public FBResult(string error, Dictionary<string, object> dict)
		{
			Error = error;
			ResultDictionary = dict;
			RawResult = JsonSerializer.Serialize(dict);
		}

		public static FBResult Failed(string error)
		{
			return new FBResult(error, new Dictionary<string, object> { { "error", error } });
		}

		public string Error { get; private set; }
		public IDictionary<string, object> ResultDictionary { get; private set; }
		public string RawResult { get; private set; }
	}
}
