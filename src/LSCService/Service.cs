/*
 * Resolves the class named controller.args[0] by reflection and finds a public static method named
 * args[1] that takes one string per remaining arg. It invokes that method and prints every entry
 * of each returned dictionary as key=value. If the type or method is not found, it prints an error
 * line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace LSCService
{
    public static class Service
    {
        /// <summary>Calls the public static method args[1] of the class controller.args[0] with args[2..], and prints what it returns as key=value lines.</summary>
        public static void CallMethod(string controller, string[] args)
        {
            Type type = Type.GetType(controller + "." + args[0]);
            string[] parameters = args.Skip(2).ToArray();
            // Every parameter type is string, so an overload is picked by argument count alone:
            // WMIController GetRnRInformation passes no further args and matches the parameterless
            // method.
            MethodInfo method = type == null || args.Length < 2 ? null : type.GetMethod(args[1], BindingFlags.Public | BindingFlags.Static, parameters.Select(parameter => typeof(string)).ToArray());
            if (method == null)
            {
                Console.WriteLine("ERRO:::Method was not found.");
                return;
            }
            foreach (Dictionary<string, string> details in (IEnumerable<Dictionary<string, string>>)method.Invoke(null, parameters))
            {
                foreach (KeyValuePair<string, string> entry in details)
                {
                    Console.WriteLine(entry.Key + "=" + entry.Value);
                }
            }
        }
    }
}
