/*
 * Creates every static data table from its Csv resource path and keeps them in public fields for
 * other code to read. Init is the only entry point, and until it runs every field is null.
 */
using UnityEngine;

public class BasicDataManager
{
    public SystemTable m_SystemTable;
    public StoreTable m_StoreTable;
    public TopStoreLvTable m_TopStoreLvTable;
    public SectionTable m_SectionTable;
    public SectionLevelTable m_SectionLevelTable;
    public HQListTable m_HQListTable;
    public DepartmentTable m_DepartmentTable;
    public EmployeeTable m_EmployeeTable;
    public DutyTable m_DutyTable;
    public AchieveTable m_AchieveTable;
    public MarketingTable m_MarketingTable;
    public ShopTable m_ShopTable;
    public CustomerTable m_CustomerTable;
    public TipboxTable m_TipboxTable;

    public void Init()
    {
        LoadBasicData();
    }

    private void LoadBasicData()
    {
        Debug.Log("LoadBasicData");

        // CustomerTable, DepartmentTable, DutyTable, EmployeeTable and HQListTable load their file
        // inside the constructor, so no separate load call follows these assignments.
        m_SystemTable = new SystemTable("[Csv]/t_data_system.csv");
        m_StoreTable = new StoreTable("[Csv]/t_data_store.csv");
        m_TopStoreLvTable = new TopStoreLvTable("[Csv]/t_data_levelstore.csv");
        m_SectionTable = new SectionTable("[Csv]/t_data_section.csv");
        m_SectionLevelTable = new SectionLevelTable("[Csv]/t_data_section_level.csv");
        m_HQListTable = new HQListTable("[Csv]/t_data_hqlist.csv");
        m_DepartmentTable = new DepartmentTable("[Csv]/t_data_department.csv");
        m_EmployeeTable = new EmployeeTable("[Csv]/t_data_employee.csv");
        // These paths have no ".csv" suffix. DutyTable and CustomerTable strip that suffix in Load
        // anyway, so for them both forms name the same resource.
        m_DutyTable = new DutyTable("[Csv]/t_data_duty");
        m_AchieveTable = new AchieveTable("[Csv]/t_data_achievement");
        m_MarketingTable = new MarketingTable("[Csv]/t_data_marketing");
        m_ShopTable = new ShopTable("[Csv]/t_data_shop");
        m_CustomerTable = new CustomerTable("[Csv]/t_data_customer");
        m_TipboxTable = new TipboxTable("[Csv]/t_data_tipbox");
    }
}
