/*
 * Wraps one text reason behind INonCooperationReason and collects such reasons in a list that can
 * take in a whole other reasons collection in one call.
 */
using System.Collections.Generic;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Cooperation
{
    internal class NonCooperationReason : INonCooperationReason
    {
        internal NonCooperationReason(string reason)
        {
            Reason = reason;
        }

        /// <summary>
        /// Implemented explicitly over a private property, so the reason can only be read through
        /// the interface.
        /// </summary>
        string INonCooperationReason.Reason
        {
            get
            {
                return Reason;
            }
        }

        private string Reason { get; set; }
    }

    internal class NonCooperationReasons : List<INonCooperationReason>, INonCooperationReasons
    {
        internal NonCooperationReasons()
        {
        }

        /// <summary>
        /// Appends each entry of the given collection in enumeration order and keeps duplicates. A
        /// null collection adds nothing and raises no error.
        /// </summary>
        internal void AddAllReasons(INonCooperationReasons reasons)
        {
            if (reasons != null)
            {
                foreach (var reason in reasons)
                {
                    Add(reason);
                }
            }
        }
    }
}
