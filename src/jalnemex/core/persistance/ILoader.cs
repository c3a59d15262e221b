/*
 * Loads data either from DataPath or from given JSON values, reports whether it is ready, and
 * dumps its JSON into a caller's list.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace jalnemex.core.persistance
{
    public interface ILoader
    {
        void Load();
        void Load(IEnumerable<JsonData> data);
        bool IsReady();
        UnityPath DataPath { get; set; }
        bool Dump(IList<JsonData> buffer);

    }
}
