using UnityEngine;

public enum MSGBOX_TYPE
{
    /// <summary>
    /// Implicit values from OK = 0 to ADS = 6.
    /// </summary>
    OK,		        // 확인 버튼 1개 
    YESNO,		    // 화인 OR 취소 버튼 1개씩
    IDLE,		    // 섹션 클릭시 보이는 팝업창 ok/cancel 동시에 활성화
    GOLD,           // 골드 팝업창
    SHOP,           // 상품 팝업창
    MARKETING,      // 마케팅 팝업창
    ADS             // 광고 팝업창
}
