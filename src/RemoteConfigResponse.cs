/*
 * The answer of RemoteConfigRequest: setting values as strings, keyed by name.
 */
using System.Collections.Generic;

public class RemoteConfigResponse : ServerResponse
{
    public Dictionary<string, string> data;
}
