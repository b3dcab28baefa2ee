// Stand-in for the publisher's WordPress REST API, not WordPress's code. GET /wp-json/wp/v2/pages/{id} answers the
// pages in the settings ("--pages:4706 12" gives page 4706 the title 12) and 404 for any other id. It listens on
// 127.0.0.1 only, on the port of the setting --port (8080 if none).
var app = WebApplication.Create(args);

app.MapGet("/wp-json/wp/v2/pages/{id:int}", (int id) =>
    app.Configuration["pages:" + id] is string titulo
        ? Results.Json(new { id, title = new { rendered = titulo }, content = new { rendered = "", @protected = false } })
        : Results.NotFound());

app.Run("http://127.0.0.1:" + (app.Configuration["port"] ?? "8080"));
