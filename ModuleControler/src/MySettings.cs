/*
 * Shared static settings: the plug-in folder name, the required feature string and the plug-in
 * namespace.
 */
using System;
using System.Runtime.CompilerServices;

namespace ModuleControler
{
    public class MySettings
    {
        public static String ModuleDir = @"Module";
		public static string GARTEVOFeatures = "JMDMODDOT";
        public static string ModuleNameSpace = "ModulePlugin";
    }
}
