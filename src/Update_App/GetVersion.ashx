<%@ WebHandler Language="C#" Class="Update.GetVersion" %>
