using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Common.Managers.States.UI
{
    /// <summary>
    /// A state's view: the prefab that the state instantiates, holding the references that the
    /// scene sets.
    /// </summary>
    public class UIConnector : MonoBehaviour
    {
        /// <summary>
        /// Throws when a reference is missing, naming this connector's unset fields.
        /// </summary>
        protected void AssertNotNull(params UnityEngine.Object[] objects)
        {
            for (int i = 0; i < objects.Length; i++)
            {
                if (objects[i] == null)
                {
                    var unset = GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)
                        .Where(f => typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType) && (UnityEngine.Object)f.GetValue(this) == null)
                        .Select(f => f.Name);
                    throw new Exception(GetType().Name + ": reference " + i + " is not set (unset: " + string.Join(", ", unset) + ")");
                }
            }
        }
    }
}
