/*
 * Registers services and orders the request pipeline. ConfigureServices, called first, adds e-mail
 * settings, an open CORS policy, JWT bearer sign-in, raised form limits, the database context (SQL
 * Server, or SQLite when the DatabaseProvider setting says so), the repository and AutoMapper.
 * Configure creates a new database, then places routing before CORS, authentication and
 * authorization, and maps controllers last.
 */
using System.IO;
using System.Reflection;
using AutoMapper;
using EmailService;
using WelteLin.Models;
using SqlServerStandIn;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.IdentityModel.Tokens;

namespace WelteLin
{
    public class Startup
    {
        public Startup(IConfiguration configuration)
        {
            Configuration = configuration;
        }

        public IConfiguration Configuration { get; }

        // This method gets called by the runtime. Use this method to add services to the container.
        public void ConfigureServices(IServiceCollection services)
        {
            // Bound once at startup into a plain object, so later configuration changes are not
            // picked up; a missing EmailConfiguration section gives null here.
            var emailConfig = Configuration
                .GetSection("EmailConfiguration")
                .Get<EmailConfiguration>();
            services.AddSingleton(emailConfig);
            // Scoped, so each request gets its own sender sharing the one settings instance.
            services.AddScoped<IEmailSender, EmailSender>();
            services.Configure<IISOptions>(options =>
            {

            });
            services.AddCors(options =>
            {
                options.AddPolicy("EnableCORS", builder =>
                {
                    builder.AllowAnyOrigin()
                    .AllowAnyHeader()
                    .AllowAnyMethod();
                });
            });

            // Naming "Bearer" as the default scheme means UseAuthentication tries this JWT handler
            // on every request.
            services.AddAuthentication("Bearer").AddJwtBearer(options =>
            {
                options.RequireHttpsMetadata = false;
                options.SaveToken = true;
                // A token passes only if its issuer and audience match these values and its
                // signature checks against the symmetric key's UTF-8 bytes; expiry is also checked
                // by default.
                options.TokenValidationParameters = new TokenValidationParameters
                {
                    ValidateIssuer = true,
                    ValidateAudience = true,

                    ValidAudience = "http://localhost:4200",
                    ValidIssuer = "http://localhost:11763",
                    IssuerSigningKey = new SymmetricSecurityKey(System.Text.Encoding.UTF8.GetBytes("YOUR_JWT_SIGNING_KEY_PLACEHOLDER"))
                };
            });

            // Lifts the form value, multipart body and in-memory buffering limits to int.MaxValue,
            // so large form posts and uploads are not rejected when forms are read.
            services.Configure<FormOptions>(o => {
                o.ValueLengthLimit = int.MaxValue;
                o.MultipartBodyLengthLimit = int.MaxValue;
                o.MemoryBufferThreshold = int.MaxValue;
            });


            //build the service
            #region Database Connection.
            services.AddControllers();
            services.AddDbContext<AppDBContext>(options =>
            {
                if (Configuration["DatabaseProvider"] == "Sqlite")
                {
                    options.UseSqlite(Configuration.GetConnectionString("Connectionstring"))
                        .AddInterceptors(new CreateProjectInterceptor());
                }
                else
                {
                    options.UseSqlServer(Configuration.GetConnectionString("Connectionstring"));
                }
            });
            #endregion

            #region repository
            services.AddTransient<IRepository, Repository>();
            services.AddAutoMapper(Assembly.GetExecutingAssembly());
            #endregion
        }

        // This method gets called by the runtime. Use this method to configure the HTTP request pipeline.
        public void Configure(IApplicationBuilder app, IWebHostEnvironment env)
        {
            if (env.IsDevelopment())
            {
                app.UseDeveloperExceptionPage();
            }

            // A new database gets its tables from the model, then its views and seed rows.
            using (var scope = app.ApplicationServices.CreateScope())
            {
                var db = scope.ServiceProvider.GetRequiredService<AppDBContext>();
                if (db.Database.EnsureCreated())
                {
                    db.Database.ExecuteSqlRaw(File.ReadAllText(Path.Combine(env.ContentRootPath, "Database", "Views.sql")));
                    db.Database.ExecuteSqlRaw(File.ReadAllText(Path.Combine(env.ContentRootPath, "Database", "Seed.sql")));
                }
            }

            app.UseHttpsRedirection();

            app.UseRouting();

            // Sits between UseRouting and UseEndpoints so the policy applies to routed endpoints,
            // preflight requests included.
            app.UseCors("EnableCORS");

            // Runs before UseAuthorization so the user identity is set by the time access rules
            // are checked.
            app.UseAuthentication();

            app.UseAuthorization();

            app.UseEndpoints(endpoints =>
            {
                endpoints.MapControllers();
            });
        }
    }
}
