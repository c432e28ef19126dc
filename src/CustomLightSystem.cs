/*
 * A lazily created singleton keeps a set of CustomLight registrations. Add first removes the
 * light, and a HashSet ignores duplicates anyway, so each light appears at most once.
 */
using System.Collections.Generic;
using UnityEngine;

public class CustomLightSystem
{
    internal HashSet<CustomLight> m_Lights = new HashSet<CustomLight>();
    static CustomLightSystem m_Instance;
    public static CustomLightSystem instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new CustomLightSystem();
            }

            return m_Instance;
        }
    }

    public void Add(CustomLight o)
    {
        Remove(o);
        m_Lights.Add(o);
    }

    public void Remove(CustomLight o)
    {
        m_Lights.Remove(o);
    }
}
