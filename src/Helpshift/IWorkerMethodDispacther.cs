/*
 * Dispatch contract taking a method identifier, an API name and an object argument array.
 */
using UnityEngine;
using System;
namespace Helpshift
{
	public interface IWorkerMethodDispacther
	{
		
		void resolveAndCallApi(String methodIdentifier, String api, object[] args);
	}
}
