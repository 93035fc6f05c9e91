/*
 * Static entry point that accepts a callback name and message dictionary; its body performs no
 * work.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ATAdWrapper
{
    public static void InvokeCallback(string callback, Dictionary<string, System.Object> msgDict)
    {
    }
}
