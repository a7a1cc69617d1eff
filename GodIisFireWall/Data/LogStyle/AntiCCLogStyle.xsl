<?xml version="1.0" encoding="utf-8"?>
<!-- 防CC攻击日志的显示样式：每个 URL 元素一行 -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8"/>
  <xsl:template match="/">
    <html>
      <head><title>防CC攻击日志</title></head>
      <body>
        <table border="1" cellspacing="0" cellpadding="4">
          <tr><th>路径|IP</th><th>网站</th><th>刷新次数</th><th>每隔毫秒</th><th>允许刷新</th><th>访问时间</th><th>阻止</th></tr>
          <xsl:for-each select="//URL">
            <tr>
              <td><xsl:value-of select="@PhysicalPath"/></td>
              <td><xsl:value-of select="SiteNumber"/></td>
              <td><xsl:value-of select="ClientRefresh"/></td>
              <td><xsl:value-of select="Second"/></td>
              <td><xsl:value-of select="ReFresh"/></td>
              <td><xsl:value-of select="VisitTime"/></td>
              <td><xsl:value-of select="HeadOff"/></td>
            </tr>
          </xsl:for-each>
        </table>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
