/*
 * Value type bundling a page request's type, category and page number.
 */
using UnityEngine;

public struct PageParam
{
    public string mCategory;
    public int mType;
    public int mPage;
    public PageParam(int type, string category, int page)
    {
        mCategory = category;
        mType = type;
        mPage = page;
    }
}
