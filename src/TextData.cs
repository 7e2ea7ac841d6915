using UnityEngine;

/**
 * 텍스트 데이터 저장 구조체
 * 
 * @param  eng             // 영어
 * @param  kor             // 한글
 */
public struct TextData
{
    /// <summary>
    /// Eleven fields, the same count as LANGUAGE_TYPE before MAX. The field order differs from the
    /// enum, though: kor is second here, while KOREAN is 0 there.
    /// </summary>
    public string eng;      // 영어
    public string kor;      // 한글
    public string ja;       // 일본어
    public string tw;       // 대만어(번체)
    public string zh;       // 중국어(간체)
    public string fr;       // 프랑스어
    public string de;       // 독일어
    public string ru;       // 러시아어
    public string pt;       // 포르투갈어
    public string es;       // 스페인어
    public string it;       // 이탈리아어
}
