/*
 * Plain data holders: Account keeps project, user and external identifier strings plus a device
 * list; ServerFile pairs a data id and payload with a version map.
 */
using System.Collections.Generic;

public class Account
{
    public string projectId;

    public string uid;

    public string facebookId;

    public string firebaseId;

    public string wxOpenId;

    public string wxSessionKey;

    public string wxUnionId;

    public List<string> devices = new List<string>();
}

public class ServerFile
{
    public string dataId;
    public string data;
	public Dictionary<string, string> versionMap = new Dictionary<string, string>();
}
