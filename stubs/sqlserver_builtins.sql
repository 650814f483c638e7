-- Stand-in for SQL Server's built-ins that DataQualityCheck's SQL calls and PostgreSQL lacks; loaded
-- into the database behind the SQL Server stand-in (SqlServerStandIn.cs).

create function getdate() returns timestamp language sql as $$ select localtimestamp $$;

-- format(date, pattern) for a .NET date pattern made of yyyy, MMM, MM and dd (to_char's MM is the month too), such as 'yyyyMMdd'.
create function format(value date, pattern text) returns text language sql as $$
  select to_char(value, replace(replace(replace(pattern, 'yyyy', 'YYYY'), 'MMM', 'Mon'), 'dd', 'DD'))
$$;
