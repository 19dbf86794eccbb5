/// <summary>
/// Order follows the ad flow, so NO_INTERNET_ACSSES is 0 and AD_AVAILABLE is 5. The members after
/// it report how a shown ad ended.
/// </summary>
public enum ShowAdResult //prematurely in the order of events 
{
    NO_INTERNET_ACSSES, // couldnt download contex.json and no offline version available.
    BAD_TOKEN_USED, //token not found
    NO_AD_AVAILABLE, //couldnt download ad-html and no offline version available.
    NO_AD_READY, // the method "InitAd" was not run or finished
    INTERNAL_ERROR, // Invalid file
    AD_AVAILABLE, // once we are here we have succussfully done both the previous steps(download context.json and ad-html) and wewait for the ui to populate
    AD_VIEWED_COMPLETELY,
    AD_CLICKED,
    AD_IMAGE_CLOSED,
    AD_VIDEO_CLOSED_AFTER_FULL_VIEW,
    AD_VIDEO_CLOSED_ON_VIEW
}
