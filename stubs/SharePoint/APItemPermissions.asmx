<%@ WebService Language="C#" Class="Microsoft.SharePoint.SoapServer.ItemPermissions" %>
