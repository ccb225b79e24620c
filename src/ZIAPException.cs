/*
 * Exception types for IAP errors; the package-name one is thrown when a receipt names another
 * package.
 */
using System;


using UnityEngine;
using UnityEngine.Events;

using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

public class ZIAPException : System.Exception 
{
	public ZIAPException(string message) : base(message) { }
}

public class ZIAPPackageNameNotMatch : ZIAPException
{
	public ZIAPPackageNameNotMatch(string message) : base(message) { }
}
