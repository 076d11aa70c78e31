<%@ Page Language="C#" Inherits="ActiveRoles.Common.Services.MailMessageTemplate" %>
<% Message.ReplyApproveIntro = "Approved by reply to " + Task.ID; %>
<html xmlns="http://www.w3.org/1999/xhtml">
<head><title><%= Operation.DescriptionSubject %></title></head>
<body>
<p><%= Operation.DescriptionBody %></p>
<p>Requested by <%= Operation.InitiatorDisplayName %></p>
<p><%= Operation.Summary %></p>
<p>Approvers: <%= Operation.Approvers %></p>
<p><a href="<%= WebUI.ApproveTaskURL %>">Approve</a> <a href="<%= WebUI.RejectTaskURL %>">Reject</a></p>
</body>
</html>
