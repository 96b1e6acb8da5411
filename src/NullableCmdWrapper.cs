using UnityEngine;

//	This is pretty unfortunate, but Unity's custom deserialisers don't allow for deserialising null objects which leads to error messages
//	So to stay out of the console, we need to wrap CmdStubs with this puppy
public class NullableCmdWrapper <T> where T : class
{
	public T val;
}
