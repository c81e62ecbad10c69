<%@ WebService Language="C#" Class="RemoveItemPermission" %>
