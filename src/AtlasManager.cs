/*
 * Builds two lookup tables that map each section type and each employee type to a UIAtlas loaded
 * from Resources, and returns them by type. Init fills both dictionaries and the two getters only
 * read them, so Init must run first. Before it runs, both fields are null and a getter call throws
 * a NullReferenceException. Several employee types share one loaded atlas by reusing an entry
 * added earlier instead of loading it again.
 */
using System.Collections.Generic;
using UnityEngine;

public class AtlasManager
{
    /// <summary>
    /// Maps section type to icon atlas. It is null until InitSectionAtlas runs, then holds one
    /// entry per added type.
    /// </summary>
    private Dictionary<SECTION_TYPE, UIAtlas> m_SectionAtlas;

    /// <summary>
    /// Maps employee type to staff atlas. Several keys point at the same atlas object.
    /// </summary>
    private Dictionary<EMPLOYEE_TYPE, UIAtlas> m_EmployeeAtlas;

    public void Init()
    {
        InitSectionAtlas();
        InitEmployeeAtlas();
    }

    private void InitSectionAtlas()
    {
        m_SectionAtlas = new Dictionary<SECTION_TYPE, UIAtlas>();

        // {0} is replaced by the asset name, so each entry loads Resources path
        // "[SectionAtlas]/<name>". Resources.Load returns null when nothing is found there, and
        // that null is stored as the value.
        string path = "[SectionAtlas]/{0}";

        // Add throws ArgumentException on a repeated key, so each type may appear only once here.
        // A fresh dictionary is made above, so calling Init a second time replaces the table
        // rather than colliding with it.
        m_SectionAtlas.Add(SECTION_TYPE.CONVENIENT_FACILITY, Resources.Load<UIAtlas>(string.Format(path, "IconConvenient_Atlas")));
        m_SectionAtlas.Add(SECTION_TYPE.GROCERY, Resources.Load<UIAtlas>(string.Format(path, "IconGrocery_Atlas")));
        m_SectionAtlas.Add(SECTION_TYPE.HOUSEHOLD, Resources.Load<UIAtlas>(string.Format(path, "IconHouseHold_Atlas")));
        m_SectionAtlas.Add(SECTION_TYPE.ELECTRONIC, Resources.Load<UIAtlas>(string.Format(path, "IconElectronic_Atlas")));
        m_SectionAtlas.Add(SECTION_TYPE.FASHION, Resources.Load<UIAtlas>(string.Format(path, "IconFashion_Atlas")));
        m_SectionAtlas.Add(SECTION_TYPE.SPORTS, Resources.Load<UIAtlas>(string.Format(path, "IconSports_Atlas")));
        m_SectionAtlas.Add(SECTION_TYPE.AUTOMOTIVE, Resources.Load<UIAtlas>(string.Format(path, "IconAutoMotive_Atlas")));
        m_SectionAtlas.Add(SECTION_TYPE.TOY, Resources.Load<UIAtlas>(string.Format(path, "IconToy_Atlas")));
        m_SectionAtlas.Add(SECTION_TYPE.DINING, Resources.Load<UIAtlas>(string.Format(path, "IconDining_Atlas")));
        m_SectionAtlas.Add(SECTION_TYPE.ENTERTAINMENT, Resources.Load<UIAtlas>(string.Format(path, "IconAutoMotive_Atlas")));
        m_SectionAtlas.Add(SECTION_TYPE.PET, Resources.Load<UIAtlas>(string.Format(path, "IconAutoMotive_Atlas")));
        m_SectionAtlas.Add(SECTION_TYPE.BEAUTY, Resources.Load<UIAtlas>(string.Format(path, "IconAutoMotive_Atlas")));
    }

    private void InitEmployeeAtlas()
    {
        string path = "[StaffAtlas]/{0}";

        m_EmployeeAtlas = new Dictionary<EMPLOYEE_TYPE, UIAtlas>();

        m_EmployeeAtlas.Add(EMPLOYEE_TYPE.ADVISOR, Resources.Load<UIAtlas>(string.Format(path, "Staff_Advisor")));
        m_EmployeeAtlas.Add(EMPLOYEE_TYPE.SALES_STAFF, Resources.Load<UIAtlas>(string.Format(path, "Sales")));
        m_EmployeeAtlas.Add(EMPLOYEE_TYPE.SENIOR_SALES_STAFF, Resources.Load<UIAtlas>(string.Format(path, "Sales_Senior")));
        m_EmployeeAtlas.Add(EMPLOYEE_TYPE.SALES_MANAGER, Resources.Load<UIAtlas>(string.Format(path, "Sales_Manager")));
        m_EmployeeAtlas.Add(EMPLOYEE_TYPE.SENIOR_SALES_MANAGER, Resources.Load<UIAtlas>(string.Format(path, "Sales_Manager_Senior")));
        m_EmployeeAtlas.Add(EMPLOYEE_TYPE.DEPARTMENT_MANAGER, Resources.Load<UIAtlas>(string.Format(path, "Depart_Manager")));
        m_EmployeeAtlas.Add(EMPLOYEE_TYPE.DEPARTMENT_DIRECTOR, Resources.Load<UIAtlas>(string.Format(path, "Depart_Direct")));
        m_EmployeeAtlas.Add(EMPLOYEE_TYPE.DEPARTMENT_SENIOR_DIRECTOR, Resources.Load<UIAtlas>(string.Format(path, "Depart_Senior")));
        m_EmployeeAtlas.Add(EMPLOYEE_TYPE.HR_MANAGER, Resources.Load<UIAtlas>(string.Format(path, "Staff_HR")));
        // Reuses the HR_MANAGER atlas instead of loading it again. The indexer needs that key to
        // be added already, so this line must stay below it or it throws KeyNotFoundException.
        m_EmployeeAtlas.Add(EMPLOYEE_TYPE.HR_DIRECTOR, m_EmployeeAtlas[EMPLOYEE_TYPE.HR_MANAGER]);
        m_EmployeeAtlas.Add(EMPLOYEE_TYPE.MARKETING_MANAGER, Resources.Load<UIAtlas>(string.Format(path, "Staff_Marketing")));
        m_EmployeeAtlas.Add(EMPLOYEE_TYPE.MARKETING_DIRECTOR, m_EmployeeAtlas[EMPLOYEE_TYPE.MARKETING_MANAGER]);
        m_EmployeeAtlas.Add(EMPLOYEE_TYPE.FINANCE_MANAGER, Resources.Load<UIAtlas>(string.Format(path, "Staff_Finance")));
        m_EmployeeAtlas.Add(EMPLOYEE_TYPE.MAINTENANCE_MANAGER, m_EmployeeAtlas[EMPLOYEE_TYPE.FINANCE_MANAGER]);
        m_EmployeeAtlas.Add(EMPLOYEE_TYPE.CUSTOMER_SERVICE_MANAGER, Resources.Load<UIAtlas>(string.Format(path, "Staff_Customer")));
        m_EmployeeAtlas.Add(EMPLOYEE_TYPE.CUSTOMER_SERVICE_DIRECTOR, m_EmployeeAtlas[EMPLOYEE_TYPE.CUSTOMER_SERVICE_MANAGER]);
        // This and the next line also reuse the customer-service atlas, so they depend on the
        // entry added three lines up in the same way.
        m_EmployeeAtlas.Add(EMPLOYEE_TYPE.CUSTOMER_SERVICE_SENIOR_DIRECTOR, m_EmployeeAtlas[EMPLOYEE_TYPE.CUSTOMER_SERVICE_MANAGER]);
        m_EmployeeAtlas.Add(EMPLOYEE_TYPE.VIP_MANAGER, m_EmployeeAtlas[EMPLOYEE_TYPE.CUSTOMER_SERVICE_MANAGER]);
    }

    public UIAtlas GetSectionAtlas(SECTION_TYPE type)
    {
        // Returns null for a type that was never added. It can also return null for an added type
        // whose asset failed to load, so callers must check the result.
        return m_SectionAtlas.ContainsKey(type) ? m_SectionAtlas[type] : null;
    }

    public UIAtlas GetEmployeeAtlas(EMPLOYEE_TYPE type)
    {
        // Same lookup over the employee dictionary. For example, asking for HR_DIRECTOR returns
        // the very object stored for HR_MANAGER.
        return m_EmployeeAtlas.ContainsKey(type) ? m_EmployeeAtlas[type] : null;
    }
}
