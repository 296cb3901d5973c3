<%@ WebHandler Language="C#" Class="Update.GetOnlineDatabase" %>
