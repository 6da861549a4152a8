/*
 * Welds coincident points. A VectorWeld gathers vectors and writes their average into every
 * VectorObj in its company. Because a VectorObj is a shared mutable holder, any weld that holds it
 * can move it.
 */
using System.Collections.Generic;
using UnityEngine;

public class VectorObj{
    public Vector3 vector;

    public VectorObj(Vector3 vec)
    {
        vector = vec;
    }

}
public class VectorWeld
{
    public List<Vector3> vectors = new List<Vector3>();
    public List<VectorObj> company = new List<VectorObj>();

    public VectorWeld(Vector3 vec)
    {
        WeldVector(vec);
    }
    /// <summary>
    /// Takes over the other weld's vectors and company, then pushes the new average to all of them.
    /// The other weld itself is left unchanged.
    /// </summary>
    public void WeldVectorWeld(VectorWeld vectorWeld)
    {
        company.AddRange(vectorWeld.company);
        vectors.AddRange(vectorWeld.vectors);
        UpdateCompany();

    }
    public void WeldVector(Vector3 vec)
    {
        vectors.Add(vec);
        UpdateCompany();
    }

    public void UpdateCompany()
    {
        Vector3 average = GetAverage();
        for (int i = 0; i < company.Count; i++)
        {
            company[i].vector = average;
        }

    }

    public Vector3 GetAverage()
    {
        Vector3 average = Vector3.zero;
        for (int i = 0; i < vectors.Count; i++)
        {
            average += vectors[i];
        }

        return average / vectors.Count;
    }



}
