<%@ WebHandler Language="C#" Class="WebService.GetUpdate" %>
