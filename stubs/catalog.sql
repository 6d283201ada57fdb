-- Stand-in for SQL Server's catalog views sysobjects and sysindexes, as the given SQL reads them
-- (id, name, xtype; id, indid), holding what MariaDB has: its tables and views, and the tables'
-- indexes (the primary key, clustered in InnoDB, as indid 1). MariaDB has no indexed views.
CREATE VIEW sysobjects AS
SELECT TABLE_NAME AS id, TABLE_NAME AS name, CASE TABLE_TYPE WHEN 'VIEW' THEN 'V' ELSE 'U' END AS xtype
FROM information_schema.TABLES WHERE TABLE_SCHEMA = DATABASE();

CREATE VIEW sysindexes AS
SELECT DISTINCT TABLE_NAME AS id, INDEX_NAME AS name, CASE INDEX_NAME WHEN 'PRIMARY' THEN 1 ELSE 2 END AS indid
FROM information_schema.STATISTICS WHERE TABLE_SCHEMA = DATABASE();
