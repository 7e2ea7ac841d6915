/*
 * Plain data holders for one floor's shops and staff. DataShopInfo records which section fills a
 * shop slot, along with its level, starting slot, a time in seconds and an active flag. DataStaff
 * keeps a staff code, a time and used/active flags behind getters and setters. DataFloorShop
 * bundles both arrays with a money value. Unset entries carry a code of -1, and the release
 * methods put that value back.
 */
using System;

public class DataShopInfo
{
	public int   			section_numcode ;
	public int   			sectionLevel ;
	public int 				startIndex;
	/// <summary>
	/// Stored in seconds: the TimeSpan constructor and the TimeSpan SetInstallTime overload convert
	/// with TotalSeconds, so every overload ends in the same unit.
	/// </summary>
	public double          	time ;
	public bool   			isActive ;

	public DataShopInfo()
	{
		section_numcode = -1 ;
		sectionLevel 	= 0 ;
		startIndex = -1;
		time 			= 0 ;
		isActive 		= false ;
	}
	public DataShopInfo(int section_numcode,int sectionLevel,int startIndex,System.TimeSpan time,bool isActive = false)
	{
		this.section_numcode = section_numcode;
		this.sectionLevel = sectionLevel;
		this.startIndex = startIndex;
		this.time = time.TotalSeconds;
		this.isActive = isActive;
	}
    public DataShopInfo(int section_numcode, int sectionLevel, int startIndex, double time, bool isActive = false)
    {
        this.section_numcode = section_numcode;
        this.sectionLevel = sectionLevel;
        this.startIndex = startIndex;
        this.time = time;
        this.isActive = isActive;
    }

    public void SetActive(bool b)
	{
		isActive = b;
	}

	public void SetInstallTime(System.TimeSpan recentTimeSpan)
	{
		time = recentTimeSpan.TotalSeconds;
	}
    public void SetInstallTime(double recentTimeSpan)
    {
        time = recentTimeSpan;
    }
}

public class DataStaff
{
	private int 	staffCodes ;
	private int 	time ;
	private bool	isUsed ;
	private bool	isActive ;

	public DataStaff()
	{
		staffCodes 	= -1 ;
		time 		= 0 ;
		isUsed 		= false ;
		isActive 	= false ;
	}

	public DataStaff(int staffCodes,int time,bool isUsed = false,bool isActive = false)
	{
		this.staffCodes = staffCodes ;
		this.time 		= time ;
		this.isUsed = isUsed ;
		this.isActive = isActive ;
	}

	public void SetDataStaffTime(int time)
	{
		this.time = time ;
	}

	public void SetIsUsed(bool isUsed)
	{
		this.isUsed = isUsed ;
	}
	public void SetIsActive(bool isActive)
	{
		this.isActive = isActive ;
	}
	/// <summary>
	/// Copies the code, time and active flag from another record but always marks this one as used,
	/// whatever the source's isUsed is.
	/// </summary>
	public void UsedDataStaff(DataStaff data)
	{
		staffCodes 	= data.staffCodes;
		time 		= data.time ;
		isUsed 		= true ;
		isActive 	= data.isActive ;
	}

	// Get Data Staff
	public int GetStaffCode()
	{
		return staffCodes ;
	}
	public int GetTime()
	{
		return time ;
	}

	public bool GetUsed()
	{
		return isUsed ;
	}

	public bool GetActive()
	{
		return isActive ;
	}

	/// <summary>
	/// Returns the record to exactly the state the parameterless constructor gives.
	/// </summary>
	public void ReleaseData()
	{
		staffCodes 	= -1 ;
		time 		= 0 ;
		isUsed 		= false ;
		isActive 	= false ;
	}
}

public class DataFloorShop{
	public DataShopInfo[]	m_DataShopInfo ;
	public DataStaff[] 		m_DataStaffs ;

	public double 			m_Money ;

	/// <summary>
	/// Keeps the given arrays as they are, without copying them, and starts money at zero.
	/// </summary>
	public DataFloorShop(DataShopInfo[] m_DataShopInfo,DataStaff[] m_DataStaffs)
	{
		this.m_DataShopInfo = m_DataShopInfo ;
		this.m_DataStaffs 	= m_DataStaffs ;
		this.m_Money 		= 0 ;
	}

	/// <summary>
	/// Resets the slot to the parameterless-constructor values except isActive, which keeps its
	/// current value; the index must lie within the array.
	/// </summary>
	public void ReleaseShopInfo(int dataShopInfoIndex)
	{
		m_DataShopInfo[dataShopInfoIndex].section_numcode 	= -1 ;
		m_DataShopInfo[dataShopInfoIndex].sectionLevel 		= 0 ;
		m_DataShopInfo[dataShopInfoIndex].startIndex 		= -1 ;
		m_DataShopInfo[dataShopInfoIndex].time 				= 0 ;
	}

	public void ReleaseSales(int dataStaffIndex)
	{
		m_DataStaffs[dataStaffIndex].ReleaseData() ;
	}

	public void SetMoney(double money)
	{
		m_Money = money ;
	}
}
