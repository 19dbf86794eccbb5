/*
 * Sends one player report to Reports/submitReport as form fields built from the given report.
 */
using System;

public class SubmitReportRequest : BaseRequest<ServerResponse>
{
    private const string URL = "Reports/submitReport";

    private Report report;

    public SubmitReportRequest(Report report)
    {
        this.report = report;
    }

    public override ResponsePromise<ServerResponse> SendRequest()
    {
        // Only content is URI-escaped, with null sent as empty text; type, userId and extra go in
        // as their plain text.
        SubmitRequest(URL, string.Format("type={0}&content={1}&userId={2}&extra={3}",
            report.type, Uri.EscapeDataString(report.content ?? ""), report.userId, report.extra));
        return Promise;
    }
}
