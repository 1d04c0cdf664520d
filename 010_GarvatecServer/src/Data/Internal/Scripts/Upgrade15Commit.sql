-- 1.5: every stored fragment is analysed again under the new analysis.
UPDATE Session_Fragment_File SET Analysis_Required = 1;
GO
