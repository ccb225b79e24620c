/*
 * Attribute that attaches a group name and a description string to whatever it marks.
 */
namespace TaldaVel
{
    using System;
    using UnityEngine;

    public class ZM3Config : Attribute
    {
        public string group;
        public string description;

        public ZM3Config(string gp, string desc)
        {
            group = gp;
            description = desc;
        }
    }
}
