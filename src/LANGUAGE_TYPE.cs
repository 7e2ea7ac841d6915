using UnityEngine;

public enum LANGUAGE_TYPE
{
    KOREAN = 0,  	    // 한국어
    ENGLISH,       		// 영어
    JAPAN,  	        // 일본어
    CHINA01,	        // 중국이
    CHINA02,            // 중국이
    FRANCE,             // 프랑스어
    GERMANY,            // 독일어
    RUSSIA,             // 러시아어
    PORTUGAL,           // 폴투갈어
    SPAIN,              // 스페인어
    ITALY,              // 이탈리아어
    /// <summary>
    /// MAX is 11, the number of languages before it, so it must stay last.
    /// </summary>
    MAX
}
