<%@ WebHandler Language="C#" Class="Update.RssInfoHandle" %>
