<%@ WebHandler Language="C#" Class="Update.GetUpdateSetup" %>
