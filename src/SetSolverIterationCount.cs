/*
 * On inspector edits, sets global solver iterations to the field value, only if currently 7.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SetSolverIterationCount : MonoBehaviour {

    [SerializeField]
    int NewSolverIterationCount = 100;
      void OnValidate()
    {
        if(Physics.defaultSolverIterations == 7)
        {
            Physics.defaultSolverIterations = NewSolverIterationCount;
        }

    }
}
