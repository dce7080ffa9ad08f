<?xml version="1.0" encoding="utf-8"?>
<!-- Renders an XML export (a root element holding one item element per row) as an HTML table. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8"/>
  <xsl:template match="/">
    <html>
      <head>
        <title>Recover/copy log</title>
        <style type="text/css">
body { font-family: Tahoma, Verdana, Arial, sans-serif; font-size: 10pt; }
table { border-collapse: collapse; }
th, td { text-align: left; vertical-align: top; padding: 2px 6px; border: 1px solid #c0c8d0; }
th { background: #4a6a8a; color: #fff; }
tr.gr { background: #eef2f6; }
        </style>
      </head>
      <body>
        <table>
          <tr>
            <xsl:for-each select="*/*[1]/*">
              <th><xsl:value-of select="name()"/></th>
            </xsl:for-each>
          </tr>
          <xsl:for-each select="*/*">
            <tr>
              <xsl:if test="position() mod 2 = 0"><xsl:attribute name="class">gr</xsl:attribute></xsl:if>
              <xsl:for-each select="*">
                <td><xsl:value-of select="."/></td>
              </xsl:for-each>
            </tr>
          </xsl:for-each>
        </table>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
