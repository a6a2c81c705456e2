/*
 * Plain string fields for a server time reply: error status and message, time, timezone, offset
 * and daylight savings.
 */
using UnityEngine;

public class ServerTimeStruct
{
	public string error;    

	public string error_message;

	public string time;

	public string timezone;

	public string offset;

	public string daylight_savings;
}
