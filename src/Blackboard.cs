/*
 * Key-value store shared by tree actions, with two tables: Put, Fetch, Remove and Clear work on
 * the clearable one, while PutPerm and FetchPerm use a permanent one that Clear never empties.
 */
using UnityEngine;
using System.Collections.Generic;
using Behave.Runtime;

public class Blackboard
{
	private Dictionary<string, object> fields = new Dictionary<string, object>();
	private Dictionary<string, object> perms = new Dictionary<string, object>();

	public void Clear() {
		fields.Clear();
	}

	public void Put(string field, object data) {
		fields[field] = data;
	}

	public void PutPerm(string field, object data) {
		perms[field] = data;
	}

	/// <summary>
	/// A missing key and a stored null both return null.
	/// </summary>
	public object Fetch(string field) {
		object ret = null;
		if(fields.TryGetValue(field, out ret)) {
			return ret;
		}
		return null;
	}

	public object FetchPerm(string field) {
		object ret = null;
		if(perms.TryGetValue(field, out ret)) {
			return ret;
		}
		return null;
	}

	public void Remove(string field) {
		object ret = null;
		if(fields.TryGetValue(field, out ret)) {
			fields.Remove(field);
		}
	}
}
